/*
 * Dialog view that shows a message and turns on blur for a given list of cameras while it is up.
 * SetBlurrableCameras enables each blur component. The Dismissed handler, subscribed in OnEnable,
 * disables them again.
 */
using ModulePresentationV2;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.AppFlow.Behaviours.Dialogs
{
	public class PortraitDialogModuleBehaviour : AbstractModuleBehaviour<PortraitDialogModuleBehaviour>
	{
		[SerializeField]
		Text _messageTextField;

		List<UnityStandardAssets.ImageEffects.BlurOptimized> _blurrableCameras =
			new List<UnityStandardAssets.ImageEffects.BlurOptimized>();

		public void SetMessage(string message)
		{
			_messageTextField.text = message;
		}

		void OnEnable()
		{
			Dismissed += PortraitDialogModuleBehaviour_Dismissed;

		}

		void PortraitDialogModuleBehaviour_Dismissed (object sender, ModulePresentationV2.AbstractModuleBehaviour.DismissedEventArgs e)
		{
			foreach (UnityStandardAssets.ImageEffects.BlurOptimized camera in _blurrableCameras)
			{
				camera.enabled = false;
			}
		}

		public void SetBlurrableCameras(List<UnityStandardAssets.ImageEffects.BlurOptimized> blurCameras)
		{
			Debug.Log("PortraitDialogModuleBehaviour SetBlurrableCameras");
			// The list is kept by reference, so the caller's later changes to it affect which
			// cameras get disabled on dismissal.
			_blurrableCameras = blurCameras;

			foreach(UnityStandardAssets.ImageEffects.BlurOptimized camera in _blurrableCameras)
			{
				camera.enabled = true;
			}
		}
	}
}

/*
 * Module factory for portrait dialogs. On show, it passes the stored message and its blur camera
 * list to the view; SetMessage changes the message for later shows.
 */
using ModulePresentationV2;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Scripts.AppFlow.Behaviours.Dialogs
{
	public class PortraitDialogModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<PortraitDialogModuleBehaviour>
	{
		[SerializeField]
		string _message;

		[SerializeField]
		List<BlurOptimized> _blurrableCameras = new List<BlurOptimized>();

		protected override void OnShow (PortraitDialogModuleBehaviour viewInstance)
		{
			viewInstance.SetMessage(_message);
			viewInstance.SetBlurrableCameras(_blurrableCameras);
		}
			
		public void SetMessage(string message)
		{
			_message = message;
		}
	}
}

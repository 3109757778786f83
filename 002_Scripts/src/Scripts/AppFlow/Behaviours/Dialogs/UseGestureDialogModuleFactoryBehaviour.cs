/*
 * Module factory that passes its message text, serialized or set through Message, to each gesture
 * dialog view when the view is shown.
 */
using Assets.Scripts.UI;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours.Dialogs
{
	public class UseGestureDialogModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<UseGestureModuleBehaviour>
	{
		[SerializeField]
		public string _message = string.Empty;

		public string Message
		{
			set { _message = value; }
		}

		protected override void OnShow(UseGestureModuleBehaviour viewInstance)
		{
			viewInstance.SetMessageText(_message);
		}
	}
}

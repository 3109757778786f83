using System;
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.AppFlow.Behaviours.Dialogs;
using UnityEngine;

namespace Scripts
{
	[Category("Sytavan Tasks")]
	public class OkDialogActionTask : ActionTask
	{
		[RequiredField]
		public BBParameter<PortraitDialogModuleFactoryBehaviour> _okDialogFactory;
		[RequiredField]
		public string _message;
		[RequiredField]
		public bool _shouldPause = true;

		protected override void OnExecute ()
		{
			_okDialogFactory.value.SetMessage (_message);
			_okDialogFactory.value.Ended += OkDialogFactory_value_Ended;
			_okDialogFactory.value.Show ();

			// Time scale is set to zero only when _shouldPause holds, and the Ended handler
			// sets it to one.
			if (_shouldPause)
			{
				Time.timeScale = 0.0f;
			}

			base.OnExecute ();
		}

		void OkDialogFactory_value_Ended (object sender, EventArgs e)
		{
			Time.timeScale = 1;
			EndAction (true);
		}

		/// <summary>
		/// If the task stops before the dialog ends, the time scale it paused is set back to one.
		/// </summary>
		protected override void OnStop ()
		{
			if (!_okDialogFactory.isNull) 
			{
				_okDialogFactory.value.Ended -= OkDialogFactory_value_Ended;
			}

			if (_shouldPause)
			{
				Time.timeScale = 1;
			}

			base.OnStop ();
		}
	}
}

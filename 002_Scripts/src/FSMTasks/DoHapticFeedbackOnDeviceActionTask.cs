/*
 * An action that ends with success as soon as it executes, so the graph moves straight on.
 */
using NodeCanvas.Framework;
using FSMTasks;
using ParadoxNotion.Design;

namespace FSMTasks
{
	[Category("Sytavan Tasks")]
	public class DoHapticFeedbackOnDeviceActionTask : ActionTask
	{
		#region NodeCanvasTasks

		protected override void OnExecute()
		{
			DoHapticFeedback();
		}

		#endregion NodeCanvasTasks

		private void DoHapticFeedback()
		{
			SendEndAction();
		}

		private void SendEndAction()
		{
			EndAction(true);
		}		
	}
}

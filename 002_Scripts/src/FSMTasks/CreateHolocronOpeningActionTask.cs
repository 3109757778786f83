/*
 * An action that logs a marker line and ends with success in the same call that executed it.
 */
using NodeCanvas.Framework;
using ForceAwarenessFTUE;
using UnityEngine;
using ParadoxNotion.Design;

namespace FSMTasks
{
	[Category("Sytavan Tasks")]
	public class CreateHolocronOpeningActionTask : ActionTask
	{
		#region NodeCanvasTasks

		/// <summary>
		/// RequiredField makes the NodeCanvas editor flag this parameter when it is left
		/// unassigned.
		/// </summary>
		[RequiredField]
		public BBParameter<ForceAwarenessFTUEHolocronOpeningModuleFactoryBehaviour> _factory;
		[RequiredField]
		public BBParameter<int> _cardID;

		protected override void OnExecute()
		{
			CreateFTUEHolocron();
		}


		#endregion NodeCanvasTasks

		private void CreateFTUEHolocron()
		{
			Debug.Log("=== CREATE HOLOCRON OPENING MODULE ===");
			SendEndAction();
		}

		private void SendEndAction()
		{
			EndAction(true);
		}
	}
}

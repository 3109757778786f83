/*
 * An action that has the force-awareness adapter singleton produce a holocron right away and then
 * ends with success. The adapter is fetched lazily and cached, and OnInit enables its
 * force-awareness events first. The rarity depends on the blackboard integer.
 */
using NodeCanvas.Framework;
using ForceAwarenessFTUE;
using UnityEngine;
using ParadoxNotion.Design;

namespace FSMTasks
{
	[Category("Sytavan Tasks")]
	public class CreateFTUEHolocronActionTask : ActionTask
	{
		public BBParameter<int> _holocronRarity;
		Connection.Behaviours.ForceBandForceAwarenessAdapterBehaviour _forceAwarenessAdapter;
		Connection.Behaviours.ForceBandForceAwarenessAdapterBehaviour ForceAwarenessAdapter
		{
			get
			{
				if(_forceAwarenessAdapter == null)
				{
					_forceAwarenessAdapter = SingletonBehaviour<Connection.Behaviours.ForceBandForceAwarenessAdapterBehaviour>.Instance;
				}
				return _forceAwarenessAdapter;
			}
		}
		#region NodeCanvasTasks
		protected override string OnInit()
		{
			ForceAwarenessAdapter.EnableForceAwarenessEvents();
			return base.OnInit();
		}

		protected override void OnExecute()
		{
			CreateFTUEHolocron();
		}


		#endregion NodeCanvasTasks

		private void CreateFTUEHolocron()
		{
			// A run with a value of 0 asks for a Common holocron and writes 1 back, so every later
			// run with any non-zero value asks for Uncommon.
			if(_holocronRarity.value == 0)
			{
				_holocronRarity.value = 1;
				ForceAwarenessAdapter.FindHolocronImmediately(StaticData.Rarity.Common);
			}
			else
			{
				ForceAwarenessAdapter.FindHolocronImmediately(StaticData.Rarity.Uncommon);
			}
			SendEndAction();
		}

		private void SendEndAction()
		{
			EndAction(true);
		}
	}
}

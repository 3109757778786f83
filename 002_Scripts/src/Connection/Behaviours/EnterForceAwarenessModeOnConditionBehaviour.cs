/*
 * Enters force awareness mode each time any of the listed active conditions raises Met. The
 * handlers are attached in Start and detached on destroy. The awareness adapter singleton is
 * fetched on first use and cached.
 */
using Attributes;
using ConditionsV2;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours
{
	public class EnterForceAwarenessModeOnConditionBehaviour : MonoBehaviour
	{
		[Require]
		[SerializeField]
		private AbstractActiveConditionBehaviour[] _conditions; 
		
		private IForceAwarenessAdapter _forceAwarenessAdapter;
		
		private IForceAwarenessAdapter ForceAwarenessAdapter
		{
			get
			{
				if (_forceAwarenessAdapter == null) 
				{
					_forceAwarenessAdapter = SingletonBehaviour<ForceBandForceAwarenessAdapterBehaviour>.Instance;
				}

				return _forceAwarenessAdapter;
			}
		}

		void Start () 
		{
			for (int i = 0; i < _conditions.Length; i++) 
			{
				// Every condition shares the same handler, so any one being met is enough, and
				// repeated Met events re-enter the mode each time.
				_conditions[i].Met += Condition_Met;
			}
		}

		private void Condition_Met (object sender, ConditionMetEventArgs e)
		{
			ForceAwarenessAdapter.EnterForceAwarenessMode();
		}

		private void OnDestroy ()
		{
			for (int i = 0; i < _conditions.Length; i++) 
			{
				// Skips elements already destroyed, which compare equal to null, so teardown order
				// between objects does not matter.
				if (_conditions[i] != null) 
				{
					_conditions[i].Met -= Condition_Met;
				}
			}
		}
	}
}

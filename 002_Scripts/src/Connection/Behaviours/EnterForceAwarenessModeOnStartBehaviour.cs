/*
 * Enters force awareness mode once, when this component starts, through the lazily fetched
 * awareness adapter singleton.
 */
using Attributes;
using ConditionsV2;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace Connection.Behaviours
{
	public class EnterForceAwarenessModeOnStartBehaviour : MonoBehaviour
	{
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
			ForceAwarenessAdapter.EnterForceAwarenessMode();
		}
	}
}

/*
 * Supplies an IsMyForceBandPassiveCondition built from the name preference manager and the
 * connection adapter, each taken from its static Instance.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using UnityEngine;

namespace MyForceBand
{
	public class IsMyForceBandPassiveConditionBehaviour : AbstractPassiveConditionBehaviour
	{
		private IForceBandNamePrefManager _namePrefManager;

		private IForceBandNamePrefManager NamePrefManager
		{
			get
			{
				// Caches the manager after the first non-null lookup; a null Instance is tried
				// again on the next access.
				if (_namePrefManager == null)
				{
					_namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
				}

				return _namePrefManager;
			}
		}

		private IConnectionAdapter _connectionAdapter;

		private IConnectionAdapter ConnectionAdapter
		{
			get
			{
				// The adapter uses the same lazy caching.
				if (_connectionAdapter == null)
				{
					_connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				}

				return _connectionAdapter;
			}
		}

		protected override ICondition GetCondition()
		{
			return new IsMyForceBandPassiveCondition(NamePrefManager, ConnectionAdapter);
		}
	}
}

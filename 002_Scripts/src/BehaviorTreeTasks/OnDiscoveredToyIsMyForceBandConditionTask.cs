using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using Scripts.AppFlow.Behaviours;
using Settings;

namespace BehaviorTreeTasks
{
    /// <summary>
    /// Condition with the same cached lookups as the action variant, but OnCheck is not overridden
    /// here.
    /// </summary>
    [Category("Sytavan Tasks")]
    public class OnDiscoveredToyIsMyForceBandConditionTask : ConditionTask
    {
        string _latestDiscoveredToyName = string.Empty;

        private IConnectionAdapter _connectionAdapter;

        private IForceBandNamePrefManager _namePrefManager;

        /// <summary>
        /// Toy connection adapter.
        /// </summary>
        private IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if (_connectionAdapter == null)
                {
                    // Resolved lazily on first use and cached for later calls.
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }

                return _connectionAdapter;
            }
        }

        private IForceBandNamePrefManager NamePrefManager
        {
            get
            {
                if (_namePrefManager == null)
                {
                    _namePrefManager = SingletonBehaviour<MyForceBandNamePrefManagerBehaviour>.Instance;
                }

                return _namePrefManager;
            }
        }

        /// <summary>
        /// Subscribes to nothing; it only defers to the base.
        /// </summary>
        protected override string OnInit()
        {
            return base.OnInit();
        }
    }
}

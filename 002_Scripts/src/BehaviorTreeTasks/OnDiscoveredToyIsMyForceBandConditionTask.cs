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
    /// Condition with the same cached lookups as the action variant: true while the most recently
    /// discovered toy's name equals the stored band name.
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
        /// Subscribes once, so every later discovery replaces the last name.
        /// </summary>
        protected override string OnInit()
        {
            ConnectionAdapter.ToyDiscovered += ConnectionAdapter_ToyDiscovered;
            return base.OnInit();
        }

        private void ConnectionAdapter_ToyDiscovered(object sender, ToyDiscoveredEventArgs e)
        {
            _latestDiscoveredToyName = e.ToyName;
        }

        protected override bool OnCheck()
        {
            return _latestDiscoveredToyName == NamePrefManager.MyForceBandName;
        }
    }
}

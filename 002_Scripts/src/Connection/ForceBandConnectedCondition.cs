/*
 * A condition that holds exactly while the connection adapter reports Connected, read live on each
 * query.
 */
using ConditionsV2;
using Scripts.Connection;
using UnityEngine;

namespace Connection
{
    public class ForceBandConnectedCondition : AbstractCondition
    {
        private IConnectionAdapter _connectionAdapter;

        public ForceBandConnectedCondition(IConnectionAdapter connectionAdapter)
        {
            _connectionAdapter = connectionAdapter;
        }

        public override bool IsMet { get { return _connectionAdapter.ConnectionState == ConnectionState.Connected; } }

        /// <summary>
        /// Nothing is subscribed, so there is nothing to release.
        /// </summary>
        protected override void CleanupConditions()
        {
        }
    }
}

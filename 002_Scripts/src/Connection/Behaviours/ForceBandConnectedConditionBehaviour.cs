using ConditionsV2;

namespace Connection.Behaviours
{
/// <summary>
	/// Concrete Passive condition behaviour that holds the ForceBandConnected Raw Condition
	/// </summary>
	public class ForceBandConnectedConditionBehaviour : AbstractPassiveConditionBehaviour
	{
        /// <summary>
        /// Holds the connection adapter
        /// </summary>
		private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Gets the connection adapter. Get an instance of the current behaviour if no connection adapter exists
        /// </summary>
        /// <value>The connection adapter.</value>
		private Scripts.Connection.IConnectionAdapter ConnectionAdapter
		{
			get
			{
				// The adapter is cached once a non-null singleton is found, and while it is null
				// each access looks it up again.
				if(_connectionAdapter == null)
				{
					_connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
				}
				return _connectionAdapter;
			}
		}

        /// <summary>
        /// Gets the ForceBandConnected condition
        /// </summary>
        protected override ICondition GetCondition()
        {
            // A new condition is created per call, and every one shares the same cached connection
            // adapter.
            return new ForceBandConnectedCondition(ConnectionAdapter);
        }
	}
}

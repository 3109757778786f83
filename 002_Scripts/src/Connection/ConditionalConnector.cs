/*
 * Connects the adapter whenever any of the given conditions reports Met. The constructor
 * subscribes to each condition, every Met event calls Connect, and Cleanup unsubscribes.
 */
using ConditionsV2;
using Scripts.Connection;
using Utilities;
using UnityEngine;

namespace Connection
{
    public class ConditionalConnector : ICleanable
    {
        private IConnectionAdapter _connectionAdapter;
        private IActiveCondition[] _conditions;

        public ConditionalConnector(IConnectionAdapter connectionAdapter, IActiveCondition[] conditions)
        {
            _connectionAdapter = connectionAdapter;
            _conditions = conditions;

            // Neither the array nor its entries may be null here, unlike in Cleanup, which skips
            // null entries.
            for(int i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            // Handlers stay attached after firing, so each later Met calls Connect again.
            _connectionAdapter.Connect();
        }

        public void Cleanup()
        {
            for(int i = 0; i < _conditions.Length; i++)
            {
                if(_conditions[i] != null)
                {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}

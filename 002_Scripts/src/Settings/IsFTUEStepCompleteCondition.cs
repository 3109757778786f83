/*
 * A condition met when a given first-run progress step is stored as complete, read from prefs on
 * every query. The Connection step also logs its state each time it is checked.
 */
using ConditionsV2;
using UnityEngine;

namespace Settings
{
    public class IsFTUEStepCompleteCondition : AbstractCondition
    {
        private FTUEProgressMask _ftueStep;

        /// <summary>
        /// Each condition creates its own storage, but all of them share one prefs key, so they see
        /// each other's writes.
        /// </summary>
        private FTUEProgressStorage _ftueProgressStorage = new FTUEProgressStorage();

        public IsFTUEStepCompleteCondition(FTUEProgressMask ftueStep)
        {
            _ftueStep = ftueStep;
        }

        public override bool IsMet
        {
            get
            {
                if (_ftueStep == FTUEProgressMask.Connection)
                {
                    Debug.Log("IsFTUEStepCompleteCondition + Connection is completed: " + _ftueProgressStorage.IsSet(_ftueStep));
                }

                return _ftueProgressStorage.IsSet(_ftueStep);
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}

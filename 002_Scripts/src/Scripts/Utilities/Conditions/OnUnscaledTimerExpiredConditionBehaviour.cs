/*
 * Condition behaviour that builds an OnTimerExpired condition from the serialized unscaled timer
 * and time value.
 */
using ConditionsV2;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.Utilities.Conditions
{
    public class OnUnscaledTimerExpiredConditionBehaviour : AbstractActiveConditionBehaviour
    {
        [SerializeField]
        UnscaledTimerBehaviour _unscaledTimer;

        [SerializeField]
        float _time;

        /// <summary>
        /// A new condition object is created on each call.
        /// </summary>
        protected override IActiveCondition GetCondition()
        {
            return new OnTimerExpired(
                _unscaledTimer,
                _time,
                0);
        }
    }
}

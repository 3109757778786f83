/*
 * Inspector wrapper whose condition starts the assigned timer for _time seconds as soon as it is
 * built.
 */
using ConditionsV2;
using UnityEngine;

namespace ModulePresentationV2
{
    public class OnTimerExpiredConditionBehaviour : AbstractActiveConditionBehaviour<OnTimerExpired>
    {
        [SerializeField] private TimerBehaviour _timer;
        [SerializeField] private float _time;

        protected override IActiveCondition GetCondition()
        {
            return new OnTimerExpired(_timer, _time);
        }
    }
}

/*
 * Chooses the back-button flow direction of a transition starter once, in Start, from a passive
 * condition. It uses the true direction if the condition is met and the false direction otherwise.
 */
using AppFlow;
using ConditionsV2;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours
{
    public class SetTransitionStarterControllerBackButtonOnConditionBehaviour : MonoBehaviour
    {
        [SerializeField]
        private TransitionStarterControlerBehaviour _transitionBehaviour;

        [SerializeField]
        private AbstractPassiveConditionBehaviour _condition;

        [SerializeField]
        private FlowControlBehaviour.FlowDirection _conditionTrueDirection;

        [SerializeField]
        private FlowControlBehaviour.FlowDirection _conditionFalseDirection;

        private void Start()
        {
            // The condition is read only once, so later changes do not update the direction.
            if (_condition.IsMet)
            {
                _transitionBehaviour.BackButtonDirection = _conditionTrueDirection;
            }
            else
            {
                _transitionBehaviour.BackButtonDirection = _conditionFalseDirection;
            }
        }
    }
}

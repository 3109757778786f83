/*
 * Sets one animator trigger the first time an active condition is met, either through its Met
 * event or by polling IsMet every frame. The triggered flag makes sure the trigger is set at most
 * once in the component's lifetime.
 */
using ConditionsV2;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours
{
    public class SetAnimationTriggerOnActiveConditionMet : MonoBehaviour
    {
        [SerializeField]
        private AbstractActiveConditionBehaviour _condition;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private string _triggerName;

        private bool triggered = false;
        private void Awake()
        {
            _condition.Met += Condition_Met;
        }

        private void Update()
        {
            if(triggered == false)
            {
                // Polling also covers a condition that was already met before Awake subscribed to
                // Met.
                if(_condition.IsMet)
                {
                    triggered = true;
                    _animator.SetTrigger(_triggerName);
                }
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            if(triggered == false)
            {
                triggered = true;
                // The same guard as in Update, so whichever path fires first is the only one that
                // sets the trigger.
                _animator.SetTrigger(_triggerName);
            }
        }

        private void OnDestroy()
        {
            if(_condition != null)
            {
                _condition.Met -= Condition_Met;
            }
        }
    }
}

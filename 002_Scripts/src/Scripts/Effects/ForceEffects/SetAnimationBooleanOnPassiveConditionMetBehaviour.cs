/*
 * Copies a passive condition's IsMet state into a named Animator bool every frame. The Animator
 * must be on this same object.
 */
using ConditionsV2;
using UnityEngine;

namespace Scripts.Effects.ForceEffects
{
    public class SetAnimationBooleanOnPassiveConditionMetBehaviour : MonoBehaviour
    {
        [SerializeField]
        AbstractPassiveConditionBehaviour _condition;
        [SerializeField]
        string _boolName;

        void Update()
        {
            if(_condition.IsMet)
            {
                gameObject.GetComponent<Animator>().SetBool(_boolName,true);
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool(_boolName, false);
            }
        }

    }
}

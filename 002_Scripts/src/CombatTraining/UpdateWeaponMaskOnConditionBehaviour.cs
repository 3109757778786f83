/*
 * Asks the weapon mask singleton to re-scan the card inventory whenever any assigned active
 * condition is met. Condition Met events are hooked in Awake and unhooked in OnDestroy.
 */
using ConditionsV2;
using UnityEngine;

namespace CombatTraining
{
    public class UpdateWeaponMaskOnConditionBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private AbstractActiveConditionBehaviour[] _conditions;

        private IWeaponMask WeaponMask
        {
            // Looked up on every access instead of being cached.
            get { return SingletonBehaviour<WeaponMaskBehaviour>.Instance; }
        }

        private void Awake()
        {
            for (var i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs conditionMetEventArgs)
        {
            // The mask raises WeaponsUpdated only when the rescan adds a weapon not already
            // listed. A request that finds nothing new raises no event.
            WeaponMask.RequestUpdate();
        }

        private void OnDestroy()
        {
            for (var i = 0; i < _conditions.Length; i++)
            {
                if (null != _conditions[i])
                {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}

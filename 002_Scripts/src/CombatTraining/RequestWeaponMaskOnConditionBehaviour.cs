/*
 * Requests the weapon mask from the weapon mask adapter whenever any of the assigned active
 * conditions is met. Every condition's Met event is hooked in Awake and unhooked in OnDestroy. The
 * adapter singleton is resolved on first use and then cached.
 */
using ConditionsV2;
using UnityEngine;

namespace CombatTraining
{
    public class RequestWeaponMaskOnConditionBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        private Connection.IWeaponMaskAdapter _weaponMaskAdapter;

        private Connection.IWeaponMaskAdapter WeaponMaskAdapter
        {
            get
            {
                if (_weaponMaskAdapter == null)
                {
                    _weaponMaskAdapter = SingletonBehaviour<Connection.Behaviours.ForceBandWeaponMaskAdapterBehaviour>.Instance;
                }
                return _weaponMaskAdapter;
            }
        }

        private void Awake()
        {
            // Every entry must be assigned, because each one is dereferenced here.
            for (var i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += OnMet;
            }
        }

        private void OnMet(object sender, ConditionMetEventArgs conditionMetEventArgs)
        {
            WeaponMaskAdapter.RequestWeaponMask();
        }

        private void OnDestroy()
        {
            for (var i = 0; i < _conditions.Length; i++)
            {
                // Entries that compare to null at teardown are skipped.
                if (null != _conditions[i])
                {
                    _conditions[i].Met -= OnMet;
                }
            }
        }
    }
}

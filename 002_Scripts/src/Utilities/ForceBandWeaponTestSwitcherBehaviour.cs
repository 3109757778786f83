/*
 * Lets a dropdown pick the weapon sent to the combat training adapter. On each selection change it
 * logs a message and casts the dropdown's selected index straight to the Weapon enum. The option
 * order in the dropdown must therefore match the enum's numeric values.
 */
using Attributes;
using Connection;
using Connection.Behaviours;
using static Sytavan.ForceBandToy;
using UnityEngine;
using UnityEngine.UI;

namespace Utilities
{
    public class ForceBandWeaponTestSwitcherBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private Dropdown _weaponChooser;

        private IAppModeAdapter _appModeAdapter;
        private ICombatTrainingAdapter _combatTrainingAdapter;

        private IAppModeAdapter AppModeAdapter
        {
            get
            {
                if (_appModeAdapter == null)
                {
                    _appModeAdapter = 
                        ForceBandAppModeAdapterBehaviour.Instance;
                }

                return _appModeAdapter;
            }
        }

        /// <summary>
        /// Read from its singleton on the first selection change, not in Awake.
        /// </summary>
        private ICombatTrainingAdapter CombatTrainingAdapter
        {
            get
            {
                if (_combatTrainingAdapter == null)
                {
                    _combatTrainingAdapter =
                        ForceBandCombatTrainingAdapterBehaviour.Instance;
                }

                return _combatTrainingAdapter;
            }
        }

        private void Awake()
        {
            // The anonymous delegate ignores the index it receives and reads the value back from
            // the dropdown instead.
            _weaponChooser.onValueChanged.AddListener(
                delegate 
                {
                    WeaponSwitched(_weaponChooser);
                });
        }

        private void WeaponSwitched(Dropdown dropDown)
        {
            Debug.Log(
                "ForceBandWeaponTestSwitcherBehaviour + " + 
                "Set weapon callback invoked ");
            
            CombatTrainingAdapter.SetWeapon((Weapon)dropDown.value);
        }
    }
}

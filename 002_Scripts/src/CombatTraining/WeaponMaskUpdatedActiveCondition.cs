using ConditionsV2;

namespace CombatTraining
{
    /// <summary>
    /// The WeaponMaskUpdatedActiveCondition allows the path to
    /// evaluate when the weapon mask updates its list of weapons.
    /// </summary>
    public class WeaponMaskUpdatedActiveCondition : AbstractActiveCondition
    {
        /// <summary>
        /// The condition keeps the mask so it can unsubscribe in CleanupConditions.
        /// </summary>
        private IWeaponMask _weaponMask;

        public WeaponMaskUpdatedActiveCondition(IWeaponMask weaponMask, int resolutionCode = 0) : base(resolutionCode)
        {
            _weaponMask = weaponMask;
            // Every WeaponsUpdated event triggers evaluation, whatever the weapon list holds.
            _weaponMask.WeaponsUpdated += WeaponMaskOnWeaponsUpdated;
        }

        private void WeaponMaskOnWeaponsUpdated(object sender, WeaponsUpdatedEventArgs weaponsUpdatedEventArgs)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_weaponMask != null)
            {
                _weaponMask.WeaponsUpdated -= WeaponMaskOnWeaponsUpdated;
            }
        }
    }
}

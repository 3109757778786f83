using System;
using ConditionsV2;

namespace Connection
{
    /// <summary>
    /// Evaluates when the weapon mask adapter raises Initialized. For a band connected before the
    /// scene opened, ForceBandWeaponMaskAdapterBehaviour raises it on Start.
    /// </summary>
    public class WeaponMaskAdapterInitializedActiveCondition : AbstractActiveCondition
    {
        private IWeaponMaskAdapter _weaponMaskAdapter;

        public WeaponMaskAdapterInitializedActiveCondition(IWeaponMaskAdapter weaponMaskAdapter, int resolutionCode = 0) : base(resolutionCode)
        {
            _weaponMaskAdapter = weaponMaskAdapter;
            _weaponMaskAdapter.Initialized += WeaponMaskAdapterOnInitialized;
        }

        private void WeaponMaskAdapterOnInitialized(object sender, EventArgs eventArgs)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_weaponMaskAdapter != null)
            {
                _weaponMaskAdapter.Initialized -= WeaponMaskAdapterOnInitialized;
            }
        }
    }
}

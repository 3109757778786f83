/*
 * Factory for the age input module that hands each shown view the age gate settings storage set on
 * this component, through the OnShow hook.
 */
using Settings;
using UnityEngine;

namespace FTUE
{
    public class AgeInputModuleFactoryBehaviour : ModulePresentationV2.AbstractModuleFactoryBehaviour<AgeInputModuleBehaviour>
    {
        [Attributes.Require][SerializeField] private AgeGateSettingsStorageBehaviour _ageGateSettings;

        protected override void OnShow(AgeInputModuleBehaviour viewInstance)
        {
            viewInstance.AgeGateSettings = _ageGateSettings;
        }
    }
}

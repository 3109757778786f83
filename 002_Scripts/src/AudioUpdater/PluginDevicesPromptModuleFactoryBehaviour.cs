/*
 * Factory for the plugin-devices prompt that applies the inspector-set choice between the single
 * and double button layout each time it shows the view.
 */
using UnityEngine;

namespace AudioUpdater
{
    public class PluginDevicesPromptModuleFactoryBehaviour : ModulePresentationV2.AbstractModuleFactoryBehaviour<PluginDevicesPromptModuleBehaviour>
    {
        [SerializeField]
        private bool _showDoubleButtonLayout;

        protected override void OnShow(PluginDevicesPromptModuleBehaviour viewInstance)
        {
            viewInstance.ShowDoubleButtonView(_showDoubleButtonLayout);
        }
    }
}

/*
 * Prompt module view with two alternative button layouts. ShowDoubleButtonView activates one group
 * and deactivates the other, so after each call one layout is shown and the other is hidden.
 */
using UnityEngine;

namespace AudioUpdater
{
    public class PluginDevicesPromptModuleBehaviour : ModulePresentationV2.AbstractModuleBehaviour<PluginDevicesPromptModuleBehaviour>
    {
        [SerializeField]
        [Attributes.Require]
        private GameObject _singleButtonObjects;

        [Attributes.Require]
        [SerializeField]
        private GameObject _doubleButtonObjects;

        public void ShowDoubleButtonView(bool showDoubleButtons)
        {
            _singleButtonObjects.SetActive(!showDoubleButtons);
            _doubleButtonObjects.SetActive(showDoubleButtons);
        }
    }
}

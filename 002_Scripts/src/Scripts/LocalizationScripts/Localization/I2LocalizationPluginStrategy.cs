/*
 * Strategy that asks the I2 Localization manager for a term's translation and returns the result
 * unchanged.
 */
using UnityEngine;
using I2.Loc;

namespace Scripts.LocalizationScripts.Localization
{
    public class I2LocalizationPluginStrategy : ILocalizerStrategy
    {
        public I2LocalizationPluginStrategy() { }

        public string Localize(string key)
        {
            return LocalizationManager.GetTermTranslation(key);
        }
    }
}

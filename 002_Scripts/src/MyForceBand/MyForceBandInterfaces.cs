/*
 * Declares a factory event source for band settings and the resolutions it can end with, where
 * None (0) is the default.
 */
using System;

namespace MyForceBand
{
    public interface IForceBandSettingModuleFactory
    {
        event EventHandler<ForceBandSettingFactoryEndedEventArgs> FactoryEnded;
    }

    public enum MyForceBandEndResolution
    {
        None,
        Forget,
        Remember,
        ChangeLanguage,
        UpdateAudio
    }
}

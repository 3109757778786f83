using UnityEngine;

/// <summary>
/// Facts about the device and the installed app, read through the engine.
/// </summary>
public static class SytavanPlatformUtils
{
    /// <summary>
    /// The device's system memory in megabytes, as the engine reports it.
    /// </summary>
    public static int GetDeviceMemoryInMB()
    {
        return SystemInfo.systemMemorySize;
    }

    /// <summary>
    /// The version shown to users, e.g. "1.2.0".
    /// </summary>
    public static string GetAppVersionString()
    {
        return Application.version;
    }

    /// <summary>
    /// The build number of this bundle, e.g. "246".
    /// </summary>
    public static string GetAppBundleVersion()
    {
        return AndroidBundleVersionCodeProvider.BundleVersionCode.ToString();
    }
}

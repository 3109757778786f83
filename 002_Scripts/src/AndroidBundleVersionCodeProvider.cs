/// <summary>
/// Holds the Android bundle version code as a fixed, read-only integer.
/// </summary>
public static class AndroidBundleVersionCodeProvider
{
    public static readonly int BundleVersionCode = 246;
}

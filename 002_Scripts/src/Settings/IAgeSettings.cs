/*
 * Age gate settings; MinimumAge and IsMinimumAgeOrOlder are read-only, and the rest are writable.
 */
namespace Settings
{
    public interface IAgeSettings
    {
        bool HasCompletedAgeGate { get; set; }
        bool IsMinimumAgeOrOlder { get; }
        int PlayerAge { get; set; }
        int MinimumAge { get; }
    }
}

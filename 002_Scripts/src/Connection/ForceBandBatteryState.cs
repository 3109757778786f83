using System;

namespace Connection
{
    /// <summary>
    /// Unknown is 0x01 rather than zero, so a zero value means no flags at all.
    /// </summary>
    [Flags]
    public enum ForceBandBatteryState
    {
        Unknown = 0x01,
        // The battery is currently charging
        Charging = 0x02,
        // The battery is full, and doesn't require charging
        Charged = 0x04,
        // We are connected to the power supply, but the battery is not charging.
        NotCharging = 0x08,
        Ok = 0x10,
        // The battery is consistently getting low
        Low = 0x20,
        // We don't have enough battery to function
        Critical = 0x40
    }
}

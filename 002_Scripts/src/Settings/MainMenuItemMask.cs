/*
 * Six main menu bit flags from 1 to 32; setting all of them gives 63.
 */
using System;

namespace Settings
{
    [Flags]
    public enum MainMenuItemMask
    {
        DevOptions = 1 << 0,
        ForceTraining = 1 << 1,
        HolocronVault = 1 << 2,
        Armory = 1 << 3,
        Settings = 1 << 4,
        ForceControl = 1 << 5
    }
}

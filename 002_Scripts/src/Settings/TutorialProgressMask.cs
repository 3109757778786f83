/*
 * Sixteen tutorial progress bit flags on bits 0 to 15, so any combination fits in the low 16 bits
 * of the int.
 */
using System;

namespace Settings
{
    [Flags]
    public enum TutorialProgressMask
    {
        InaccessibleButton = 1 << 0,
        Help = 1 << 1,
        VirtualDrive = 1 << 2,
        PhysicalDrive = 1 << 3,
        HolocronVault = 1 << 4,
        Armory = 1 << 5,
        PhysicalAiming = 1 << 6,
        OpeningCinematic = 1 << 7,
        HolocronVaultIntroduced = 1 << 8,
        PreDroidControlAnimatic = 1 << 9,
        ShouldAutoEnterArmory = 1 << 10,
        ShouldShowTutorialCompletionScreens = 1 << 11,
        TutorialCompletionScreensShown = 1 << 12,
        ShouldAutoEnterHolocronVault = 1 << 13,
        HasReceivedFirstWeaponCard = 1 << 14,
        /// <summary>
        /// This is the highest flag, 32768; all flags together give 65535.
        /// </summary>
        HasEnteredForceAwarenessBefore = 1 << 15
    }
}

using System;

namespace Settings
{
    /// <summary>
    /// Keeps two separate bit masks, unlocked and revealed, each saved as its own int.
    /// </summary>
    public interface IMenuStatusStorage<MaskEnum> where MaskEnum : struct, IConvertible
    {
        //Gets integer value for persisting unlock mask
        int UnlockIntValue { get; }

        //Gets integer value for persisting reveal mask
        int RevealIntValue { get; }

        //Returns true if flag is set
        bool IsUnlocked(MaskEnum menuItem);

        //Sets or clears a flag
        void SetUnlocked(MaskEnum menuItem, bool isUnlocked);

        //Returns true if flag is set
        bool WasRevealed(MaskEnum menuItem);

        //Sets or clears a flag
        void SetWasRevealed(MaskEnum menuItem, bool wasRevealed);

        //Resets to the default, clearing flags
        void ResetToDefault();

        //Unlocks all menu items
        void UnlockEverything();
    }
}

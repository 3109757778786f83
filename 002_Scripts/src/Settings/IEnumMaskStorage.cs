using System;

namespace Settings
{
    /// <summary>
    /// Flag enum kept as one int for preferences; EnumMask should be a [Flags] enum with one bit
    /// per member.
    /// </summary>
    public interface IEnumMaskStorage<EnumMask> where EnumMask : struct, IConvertible
    {
        //Gets integer value for persisting
        int IntValue { get; }

        //Returns true if flag is set
        bool IsSet(EnumMask menuItem);

        //Sets or clears a flag
        void Set(EnumMask menuItem, bool isSet);

        //Resets to the default, clearing flags
        void ResetToDefault();

        //Set all flags
        void SetAll();
    }
}

/*
 * Seven progress bit flags from 1 to 64; setting all of them gives 127, and 0 means none, which
 * has no name.
 */
using System;

namespace Settings
{
    [Flags]
    public enum FTUEProgressMask
    {
        AgeGate = 1 << 0,
        TermsOfService = 1 << 1,
        AccountCreation = 1 << 2,
        EmailEntry = 1 << 3,
        Connection = 1 << 4,
        ForceControl = 1 << 5,
        RequiredAudioUpdate = 1 << 6
    }
}

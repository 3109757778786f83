/*
 * Result of an age of consent check, with Undetermined as the zero default.
 */
namespace FTUE
{
    public enum AgeOfConsentCheckStatus
    {
        Undetermined,
        Succeeded,
        Failed
    }
}

/*
 * Exposes the age of consent value and the status of the check.
 */
namespace FTUE
{
    public interface IAgeOfConsentChecker
    {
        AgeOfConsentCheckStatus AgeOfConsentCheckStatus { get; }

        int AgeOfConsent { get; }
    }
}

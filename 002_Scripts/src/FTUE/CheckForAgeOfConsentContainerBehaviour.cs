/*
 * Scene component that exposes the age check results by forwarding to the singleton checker. The
 * singleton is looked up on first access and cached; if Instance is still null then, the lookup is
 * tried again on the next access.
 */
using UnityEngine;

namespace FTUE
{
    public class CheckForAgeOfConsentContainerBehaviour : MonoBehaviour, IAgeOfConsentChecker
    {
        private IAgeOfConsentChecker _ageOfConsentChecker;

        public AgeOfConsentCheckStatus AgeOfConsentCheckStatus
        {
            get{ return AgeOfConsentChecker.AgeOfConsentCheckStatus; }
        }

        public int AgeOfConsent { get { return AgeOfConsentChecker.AgeOfConsent; } }

        private IAgeOfConsentChecker AgeOfConsentChecker
        {
            get { return _ageOfConsentChecker ?? (_ageOfConsentChecker = CheckForAgeOfConsentSingletonBehaviour.Instance); }
        }
    }
}

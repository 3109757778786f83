/*
 * NodeCanvas condition that is true only once the shared age check has reported Failed; it stays
 * false while the check is still Undetermined.
 */
namespace FTUE
{
    [ParadoxNotion.Design.Category("Sytavan/FTUE")]
    public class AgeOfConsentCheckFailedConditionTask : NodeCanvas.Framework.ConditionTask
    {
        public NodeCanvas.Framework.BBParameter<CheckForAgeOfConsentContainerBehaviour> _ageOfConsentChecker;

        protected override bool OnCheck()
        {
            return _ageOfConsentChecker.value.AgeOfConsentCheckStatus == AgeOfConsentCheckStatus.Failed;
        }
    }
}

/*
 * NodeCanvas condition that is true only after the age check ended with Succeeded; both
 * Undetermined and Failed read as false.
 */
namespace FTUE
{
    [ParadoxNotion.Design.Category("Sytavan/FTUE")]
    public class AgeOfConsentCheckSucceededConditionTask : NodeCanvas.Framework.ConditionTask
    {
        public NodeCanvas.Framework.BBParameter<CheckForAgeOfConsentContainerBehaviour> _ageOfConsentChecker;

        protected override bool OnCheck()
        {
            return _ageOfConsentChecker.value.AgeOfConsentCheckStatus == AgeOfConsentCheckStatus.Succeeded;
        }
    }
}

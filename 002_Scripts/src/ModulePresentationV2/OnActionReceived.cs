/*
 * Active condition that evaluates whenever the action source invokes its listener;
 * CleanupConditions removes nothing, so the listener stays registered.
 */
using ConditionsV2;
using Util;

namespace ModulePresentationV2
{
    public class OnActionReceived : AbstractActiveCondition
    {
        public OnActionReceived(IActionListenable actionListenable, int resolutionCode = 0) : base(resolutionCode)
        {
            actionListenable.AddActionListener(MeetCondition);
        }

        private void MeetCondition()
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
        }
    }
}

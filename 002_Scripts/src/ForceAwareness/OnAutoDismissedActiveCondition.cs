/*
 * Turns a dismissal into a condition check: the constructor subscribes to the dismissable's
 * Dismissed event, and each firing calls the inherited Evaluate until CleanupConditions
 * unsubscribes.
 */
using System;

namespace ForceAwareness
{
    using ConditionsV2;

    public class OnAutoDismissedActiveCondition : AbstractActiveCondition
    {
        private IAutoDismissable _dismissable;

        public OnAutoDismissedActiveCondition(IAutoDismissable dismissable, int resolutionCode = 0)
            : base(resolutionCode)
        {
            _dismissable = dismissable;
            _dismissable.Dismissed += Dismissable_Dismissed;
        }

        private void Dismissable_Dismissed(object sender, EventArgs e)
        {
            Evaluate();
        }

        /// <summary>
        /// Detaching stops later dismissals from re-evaluating a condition that has been cleaned
        /// up.
        /// </summary>
        protected override void CleanupConditions()
        {
            if (_dismissable != null)
                _dismissable.Dismissed -= Dismissable_Dismissed;
        }
    }
}

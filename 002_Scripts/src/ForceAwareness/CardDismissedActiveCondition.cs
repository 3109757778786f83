/*
 * Evaluates the condition each time any card info dialog raises its static CardDismissed event. It
 * subscribes at construction and unsubscribes in CleanupConditions.
 */
using System;
using ConditionsV2;
using ForceAwareness;
using UnityEngine;

namespace ForceAwareness
{
    /// <summary>
    /// This condition is evaluated when a card info dialog is dismissed. 
    /// </summary>
    public class CardDismissedActiveCondition : AbstractActiveCondition
    {
        public CardDismissedActiveCondition(int resolutionCode = 0) : base(resolutionCode)
        {
            CardInfoModalDialogBehaviour.CardDismissed += CardInfoModalDialogBehaviourOnCardDismissed;
        }

        private void CardInfoModalDialogBehaviourOnCardDismissed(object sender, EventArgs eventArgs)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            // Without this, the static event would keep the condition alive and evaluating after
            // cleanup.
            CardInfoModalDialogBehaviour.CardDismissed -= CardInfoModalDialogBehaviourOnCardDismissed;
        }
    }
}

using UnityEngine;
using ConditionsV2;

namespace ForceAwareness
{
    /// <summary>
    /// This condition is evaluated when a card info dialog is dismissed. 
    /// </summary>
    public class CardDismissedActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        /// <summary>
        /// Each call creates a new condition that subscribes at once.
        /// </summary>
        protected override IActiveCondition GetCondition()
        {
            return new CardDismissedActiveCondition();
        }
    }
}

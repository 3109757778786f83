using System.Collections.Generic;
using ForceAwareness;
using UnityEngine;

namespace CombatTraining
{
    /// <summary>
    /// The CombatTrainingMenuCategoryGroupBehaviour is used
    /// to help sort CombatTrainingMenuItemBehaviours within a category.
    /// </summary>
    public class CombatTrainingMenuCategoryGroupBehaviour : MonoBehaviour
    {
        [SerializeField]
        private int _combatTrainingGroupID;

        /// <summary>
        /// This list is mandatory and must be populated through
        /// the unity editor. Each card is placed in the slot
        /// matching its combat training position.
        /// </summary>
        [SerializeField]
        private List<CombatTrainingMenuItemBehaviour> _cardSlots;

        /// <summary>
        /// Initializes the card positions and counts how many cards were initialized.
        /// </summary>
        /// <param name="cardsOwned"></param>
        /// <returns></returns>
        public int InitializeCategoryGroup(List<ICard> cardsOwned)
        {
            // counter to count how many positions are being set for the group
            int cardCounter = 0;
            // go through all of the trainining cards the user owns
            foreach (ICard card in cardsOwned)
            {
                // Only opened cards are placed in a slot
                if (card.NumOpened > 0)
                {
                    // Make sure that this card should be in our category
                    var combatTrainingDef = card.CardDef.CombatTrainingDef;
                    // Cards from other groups, and cards with no combat training definition, are
                    // skipped, so the returned count covers only this group.
                    if (combatTrainingDef != null && combatTrainingDef.GroupId == _combatTrainingGroupID)
                    {
                        // Position indexes straight into _cardSlots, so every position in this
                        // group must be below the slot count set in the editor. Two cards sharing
                        // a position leave the later one in the slot, yet both are counted.
                        _cardSlots[combatTrainingDef.Position].SetCardDefinition(card.CardDef);
                        ++cardCounter;
                    }
                }
            }

            // The count covers opened cards placed in this group, not distinct slots filled.
            return cardCounter;
        }

        /// <summary>
        /// Returns the lowest-index slot that holds a card definition, or null when no card of this
        /// group has been placed.
        /// </summary>
        public CombatTrainingMenuItemBehaviour GetFirstActiveCardSlot()
        {
            for (int i = 0; i < _cardSlots.Count; ++i)
            {
                if (null != _cardSlots[i].CardDefinition)
                {
                    return _cardSlots[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first filled slot whose card has the given weapon, or null. Empty slots are
        /// skipped before CombatTrainingDef is read.
        /// </summary>
        public CombatTrainingMenuItemBehaviour GetCard(Sytavan.ForceBandToy.Weapon weapon)
        {
            for (var i = 0; i < _cardSlots.Count; i++)
            {
                if (_cardSlots[i].CardDefinition != null && _cardSlots[i].CardDefinition.CombatTrainingDef.Weapon == weapon)
                {
                    return _cardSlots[i];
                }
            }

            return null;
        }
    }
}

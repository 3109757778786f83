/*
 * Thin forwarding methods with no parameters or one int, such as UI hooks can call, that each pass
 * a request to a debug method of the card inventory singleton. PrepCongratulationsTest chains
 * several of them: the inventory must be reset before the partial unlock, because that unlock does
 * not remove existing entries, and opening everything last leaves no unopened holocrons.
 */
using UnityEngine;

namespace ForceAwareness
{
    public class DebugCardInventoryModifierBehaviour : MonoBehaviour
    {
        public void RemoveAllCards()
        {
            SingletonBehaviour<CardInventorySingletonBehaviour>.Instance.DBG_RemoveAllCards();
        }

        public void UnlockAllCards()
        {
            SingletonBehaviour<CardInventorySingletonBehaviour>.Instance.DBG_UnlockAllCards();
        }

        public void OpenAllCards()
        {
            SingletonBehaviour<CardInventorySingletonBehaviour>.Instance.DBG_OpenAllCards();
        }

        public void AddUnopenedHolocrons( int count )
        {
            SingletonBehaviour<CardInventorySingletonBehaviour>.Instance.DBG_AddUnopenedHolocrons( count );
        }

        public void PrepCongratulationsTest(int amountToLeaveLocked)
        {
            // Deleting this flag lets the celebration screen show again on the next check.
            PlayerPrefs.DeleteKey("HasSeenHolocronCelebrationScreen");
            SingletonBehaviour<CardInventorySingletonBehaviour>.Instance.DBG_RemoveAllCards();
            SingletonBehaviour<CardInventorySingletonBehaviour>.Instance.DBG_UnlockAllCardsExceptSpecifiedAmount(amountToLeaveLocked);
            SingletonBehaviour<CardInventorySingletonBehaviour>.Instance.DBG_OpenAllCards();
        }

        public void AddUnopenedCardOfId( int id )
        {
            SingletonBehaviour<CardInventorySingletonBehaviour>.Instance.DBG_AddUnopenedCardOfId(id);
        }
    }
}

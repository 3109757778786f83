/*
 * Fills one category panel of the card inventory. SetCategory sets the panel's title and its
 * centre icon. SetCardData places each card into the socket whose position matches the card's
 * rarity in _rarityAscendingOrder, then sets that socket's thumbnail, owned-count dots, touch
 * reporter and first-time glow. Touching a card opens ModalDialog for that card's ID. Every
 * reporter subscribed this way is recorded so that OnDestroy can detach from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Attributes;
using Scripts.ForceAwarenessInventory;
using StaticData;

namespace ForceAwarenessInventory
{
    public class InventoryCategoryBehaviour : MonoBehaviour
    {
        [SerializeField, Require] private Text _categoryTextField;
        [SerializeField, Require] private Color32 _fontColor;
        [SerializeField, Require] private Image _centerCategoryImage;
      
        [SerializeField, Require] private List<Image> _cardImageSockets;
        [SerializeField, Require] private List<InventoryCountDisplayBehaviour> _countDisplays;


        [SerializeField, Require] private Sprite _emptyHex;
        [SerializeField, Require] private Sprite _missingImageSprite;
        [SerializeField, Require] private CardIconProviderBehaviour _cardIconProvider;
        [SerializeField, Require] private CardIconProviderBehaviour _categoryIconProvider;

        private ForceAwareness.CardInventorySingletonBehaviour _cardInventory;

        private ForceAwareness.CardInventorySingletonBehaviour CardInventory
        {
            get
            {
                if (_cardInventory == null)
                {
                    _cardInventory = ForceAwareness.CardInventorySingletonBehaviour.Instance;
                }

                return _cardInventory;
            }
        }

        public CardInfoModalDialogBehaviour ModalDialog { get; set; }

        private StaticDataProvider _dataProvider;

        private StaticDataProvider DataProvider
        {
            get
            {
                if (_dataProvider == null)
                {
                    _dataProvider = StaticDataProvider.Instance;
                }
                return _dataProvider;
            }
        }

        /// <summary>
        /// The position in this array is the socket index, so a Rare card goes to socket 2 of both
        /// _cardImageSockets and _countDisplays. Both lists are therefore expected in this same
        /// order, and they must not be longer than this array, because the loop indexes the array
        /// by socket position.
        /// </summary>
        private Rarity[] _rarityAscendingOrder = new[] {
        Rarity.Common,Rarity.Uncommon,Rarity.Rare,Rarity.Superior,Rarity.Ultimate
        };

        /// <summary>
        /// Holds each reporter that SetCardData subscribed to, so OnDestroy can remove CardTouched
        /// from all of them.
        /// </summary>
        private List<Scripts.ForceAwarenessInventory.CardTouchedReportedBehaviour> _cardTouchReporters = new List<Scripts.ForceAwarenessInventory.CardTouchedReportedBehaviour>();

        public void SetCategory(ForceAwarenessCategoryDefinition category)
        {
            _categoryTextField.text  = category.Name;
            _centerCategoryImage.sprite = _categoryIconProvider.GetCardIconSprite(category.IconPath);
            // SetNativeSize resizes the image to the pixel size of the sprite just assigned.
            _centerCategoryImage.GetComponent<Image>().SetNativeSize();
           
        }

        /// <summary>
        /// For each card ID, the method looks up the card's definition and compares its rarity
        /// against every socket. A card whose rarity is missing from the order array gets no
        /// socket. When two cards share a rarity, both write to the same socket and the later one's
        /// sprite stays.
        /// </summary>
        public void SetCardData(int  ind,List<int> cardIDs)
        {
            //set the hexes for each rarity (there are 5 sockets)
            for (int i = 0; i < cardIDs.Count; i++)
            {
                for (int j = 0; j < _cardImageSockets.Count; j++)
                {
                    if (DataProvider.GetForceAwarenessCardDefinition(cardIDs[i]).RarityEnum == this._rarityAscendingOrder[j])
                    {

                        Sprite hexSprite = _cardIconProvider.GetCardIconSprite(DataProvider.GetForceAwarenessCardDefinition(cardIDs[i]).ThumbnailPath);
                        // With no thumbnail, the socket shows the placeholder and skips the count,
                        // reporter and glow setup, so that card has no touch handling.
                        if (hexSprite == null)
                        {
                            _cardImageSockets[j].sprite = _missingImageSprite;
                        }
                        else
                        {
                            _cardImageSockets[j].sprite = hexSprite;
                            // Both components are expected on every socket object, because the
                            // calls below use them without a null check.
                            CardTouchedReportedBehaviour cardReporter = _cardImageSockets[j].gameObject.GetComponent<CardTouchedReportedBehaviour>();
                            FirstTimeGlowEffectControllerBehaviour effectController = _cardImageSockets[j].gameObject.GetComponent<FirstTimeGlowEffectControllerBehaviour>();
                            _countDisplays[j].SetDotCount(GetCardCount(cardIDs[i]));
                            cardReporter.SetID(cardIDs[i]);
                            // Each call adds a fresh subscription, so running SetCardData again
                            // for the same socket adds the handler a second time.
                            cardReporter.CardTouched += CardTouched;
                            _cardTouchReporters.Add(cardReporter);
                            effectController.CheckForNewCard(cardIDs[i]);
                            effectController.SetCardTouchedBehaviour(cardReporter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns NumOwned from the inventory singleton, or 0 when the inventory has no entry for
        /// the card. With 0, no dots are switched on.
        /// </summary>
        private int GetCardCount(int cardID)
        {
            int count = 0;
            ForceAwareness.ICard cardInfo;
            bool foundCard = CardInventory.TryGetCard(cardID, out cardInfo);
            if (foundCard)
            {
                count = cardInfo.NumOwned;
            }

            return count;
        }

        private void SetCardImageBasedOnRarity(int cardID, Sprite hexSprite)
        {
            for (int i = 0; i < _cardImageSockets.Count; i++)
            {
                if (DataProvider.GetRarityDefinition(cardID).Rarity == this._rarityAscendingOrder[i])
                {
                    _cardImageSockets[i].sprite = hexSprite;
                }
            }
        }

        private void CardTouched(object sender, CardTouchedEventArgs e)
        {

            // ModalDialog is assigned from outside this class and must be set before any card can
            // be touched.
            ModalDialog.DisplayCardInfo(e.CardID);

        }

        private void OnDestroy()
        {
            // Detaches from every tracked reporter, so none of them keeps a reference to this
            // destroyed panel.
            foreach (var item in _cardTouchReporters)
            {
                item.CardTouched -= CardTouched;
            }

        }

    }
}

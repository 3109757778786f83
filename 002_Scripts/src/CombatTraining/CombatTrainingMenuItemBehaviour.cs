using StaticData;
using UnityEngine;
using UnityEngine.UI;

namespace CombatTraining
{
    /// <summary>
    /// CombatTrainingMenuItemBehaviour is the class that represents
    /// a training slot in the game. Slots start without a card
    /// definition and with their icon hidden.
    /// When a card definition is set, the slot is revealed and the
    /// sprite is changed to reflect the card definition.
    /// </summary>
    [RequireComponent(typeof (Image))]
    public class CombatTrainingMenuItemBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Not read anywhere in this file; an empty slot hides its image instead of showing a
        /// sprite.
        /// </summary>
        private const string _emptyHexSpriteName = "Hex_Empty";
        private ForceAwarenessCardDefinition _cardDefinition;
        private Image _cardIconImage;

        [SerializeField]
        private CardIconProviderBehaviour _cardIconProvider;

        /// <summary>
        /// Provides the definition of the card data. Has properties for the
        /// card's name, thumbnail, and information about its training data.
        /// </summary>
        public ForceAwarenessCardDefinition CardDefinition
        {
            get { return _cardDefinition; }
        }

        /// <summary>
        /// Initialize default fields.
        /// </summary>
        private void Awake()
        {
            _cardIconImage = GetComponent<Image>();
            // A slot starts hidden until SetCardDefinition gives it a thumbnail. This must run
            // after _cardIconImage is assigned.
            SetCardIconSprite(string.Empty);
        }

        /// <summary>
        /// Sets the card icon to the card definition's thumbnail and provides this item a
        /// card definition.
        /// </summary>
        /// <param name="cardDefinition">Card definition.</param>
        public void SetCardDefinition(ForceAwarenessCardDefinition cardDefinition)
        {
            // A null definition keeps any earlier definition but hides the icon, because the empty
            // name disables the image.
            string iconChoice = string.Empty;

            if (null != cardDefinition)
            {
                _cardDefinition = cardDefinition;
                iconChoice = _cardDefinition.CombatTrainingDef.ThumbnailPath;
            }
            SetCardIconSprite(iconChoice);
        }

        /// <summary>
        /// Any non-empty name enables the image and asks the provider for the sprite. An empty or
        /// null name only disables the image and leaves the old sprite assigned.
        /// </summary>
        private void SetCardIconSprite(string spriteName)
        {
            if (!string.IsNullOrEmpty(spriteName))
            {
                _cardIconImage.enabled = true;
                var cardSprite = _cardIconProvider.GetCardIconSprite(spriteName);
                _cardIconImage.sprite = cardSprite;
            }
            else
            {
                _cardIconImage.enabled = false;
            }
        }
    }
}

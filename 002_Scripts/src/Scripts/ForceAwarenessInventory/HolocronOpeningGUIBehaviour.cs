/*
 * Shows the opened holocron's card name, category and rarity in a text field, looked up from
 * static data by the card id in the open event. When a holocron is dismissed, it resets the field
 * to bare labels.
 */
using Scripts.ForceAwareness;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.ForceAwarenessInventory
{
    public class HolocronOpeningGUIBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Text _display;

        private void Start()
        {
            // These events are static, so they must be removed in OnDestroy; otherwise handlers on
            // destroyed components would keep firing.
            HolocronCubeBehaviour.HolocronCubeOpened += HolocronBehaviour_HolocronCubeOpened;
            HolocronBehaviour.HolocronDismissed += HolocronBehaviour_HolocronDismissed;
        }

        private void OnDestroy()
        {
            HolocronCubeBehaviour.HolocronCubeOpened -= HolocronBehaviour_HolocronCubeOpened;
            HolocronBehaviour.HolocronDismissed -= HolocronBehaviour_HolocronDismissed;
        }

        private void HolocronBehaviour_HolocronDismissed(object sender, HolocronDismissedEventArgs e)
        {
            _display.text = "Name:\nCategory:\nRarity:";
        }

        private void HolocronBehaviour_HolocronCubeOpened(object sender, HolocronCubeOpenEventArgs e)
        {
            ForceAwarenessCardDefinition card = StaticDataProvider.Instance.GetForceAwarenessCardDefinition(e.CardDefID);
            // Category and rarity are resolved through ids on the card definition, so the card
            // lookup must succeed first.
            ForceAwarenessCategoryDefinition category = StaticDataProvider.Instance.GetForceAwarenessCategoryDefinition(card.CategoryId);
            RarityDefinition rarity = StaticDataProvider.Instance.GetRarityDefinition(card.RarityId);

            _display.text = string.Format("Name: {0}\nCategory: {1}\nRarity: {2}", card.Name, category.Name, rarity.Name);
        }
    }
}

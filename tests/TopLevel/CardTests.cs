/*
 * Tests the card close-up built by CardScene and the pieces it relies on. It shows a card from
 * static data and checks every face, opens weapon cards on the back with their gestures placed,
 * blocks opening through a monitor, and checks how icons and art are loaded and unloaded. It also
 * checks that text is fitted into its box. Every test goes through StaticDataProvider, whose
 * cached instance is cleared before each one.
 */
using System;
using System.Linq;
using Localization;
using ModulePresentationV2;
using StaticData;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class CardTests : EngineTest
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so this constructor runs before
        /// every test. It clears the provider's static instance, and the next Instance access
        /// builds a new one.
        /// </summary>
        public CardTests()
        {
            SetStatic(typeof(StaticDataProvider), "_instance", null);
        }

        [Fact]
        public void ACardOpensOverTheInventoryWithItsFacesFilledAndATapClosesIt()
        {
            var card = new CardScene();
            var definition = StaticDataProvider.Instance.GetForceAwarenessCardDefinition(4);
            var dismissals = 0;
            // CardDismissed is static, so the handler is removed in finally. Otherwise a later
            // test that dismisses a card would still increase this count.
            EventHandler<EventArgs> onDismissed = (sender, e) => dismissals++;
            CardInfoModalDialogBehaviour.CardDismissed += onDismissed;
            try
            {
                // The faces, the inventory hiding and the back choice are checked before any frame
                // runs, so DisplayCardInfo must fill them all synchronously. Only the animator's
                // move to OpenFront needs the frames that follow.
                card.Dialog.DisplayCardInfo(4);
                Assert.True(card.CardInfo.activeSelf);
                Assert.False(card.Inventory.activeSelf);
                Assert.Equal(definition.Name, card.FrontName.text);
                Assert.Equal(definition.Name, card.FrontAurebesh.text);
                Assert.Equal(definition.Name, card.BackName.text);
                Assert.Equal(definition.FirstAppearance, card.Appearance.text);
                Assert.Equal(StaticDataProvider.Instance.GetForceAwarenessCategoryDefinition(definition.CategoryId).IconPath, card.FrontIcon.sprite.name);
                Assert.Equal(definition.RarityDef.Color, card.Chevrons.color);
                Assert.Equal(definition.ImagePath, card.Art.material.mainTexture.name);
                Assert.True(card.NormalBack.activeSelf);
                Assert.False(card.WeaponBack.activeSelf);
                // Card 4 is not available in combat training, so its marker on the back stays off.
                Assert.False(card.AvailableInTraining.activeSelf);
                EngineHost.RunFrames(3);
                Assert.True(card.CardAnimator.GetCurrentAnimatorStateInfo(0).IsName("OpenFront"));

                // After the tap and three frames the card has gone through Closed. The dialog has
                // hidden the card, shown the inventory again and raised CardDismissed once.
                card.Tap();
                EngineHost.RunFrames(3);
                Assert.False(card.Dialog.IsShowing);
                Assert.False(card.CardInfo.activeSelf);
                Assert.True(card.Inventory.activeSelf);
                Assert.Equal(1, dismissals);
            }
            finally
            {
                CardInfoModalDialogBehaviour.CardDismissed -= onDismissed;
            }
        }

        [Theory]
        [InlineData(1, "single", "spot:GESTURE_SWING:description:CT_GESTURE_DESCRIPTION_1")]
        [InlineData(2, "double", "first spot:GESTURE_AIM:first description:CT_GESTURE_DESCRIPTION_2",
            "second spot:GESTURE_FIRE:second description:CT_GESTURE_DESCRIPTION_3")]
        public void WithGesturesShownAWeaponCardOpensOnItsBackWithEachGesturePlacedAndDescribed(int combatTrainingId, string layout, params string[] placements)
        {
            var card = new CardScene();
            // Both options are applied by behaviours when they start, so a frame is run before the
            // card is displayed.
            Add<SetCardInfoModalDialogShowGesturesOnStartBehaviour>(new GameObject("gestures on"), "_cardInfoModalDialog", card.Dialog, "_showCombatTrainingGestures", true);
            Add<SetCardInfoModalDialogShowBackFirstOnStartBehaviour>(new GameObject("back first"), "_cardInfoModalDialog", card.Dialog, "_showCardBackFirst", true);
            EngineHost.RunFrame();

            // The card is opened through its combat training definition's force-awareness
            // definition, not by numeric id. Id 1 uses the single layout and id 2 uses the double
            // layout.
            card.Dialog.DisplayCardInfo(StaticDataProvider.Instance.GetCombatTrainingCardDefinition(combatTrainingId).ForceAwarenessDef);
            EngineHost.RunFrames(3);

            Assert.True(card.CardAnimator.GetCurrentAnimatorStateInfo(0).IsName("OpenBack"));
            Assert.True(card.WeaponBack.activeSelf);
            Assert.False(card.NormalBack.activeSelf);
            Assert.True(card.WeaponBack.transform.Find(layout).gameObject.activeSelf);
            Assert.False(card.WeaponBack.transform.Find(layout == "single" ? "double" : "single").gameObject.activeSelf);
            foreach (var placement in placements.Select(p => p.Split(':')))
            {
                // Finding the gesture under layout/spot only works if the provider's gesture
                // object has been reparented to that spot. The zero local position then shows it
                // sits exactly on the spot.
                var gesture = card.WeaponBack.transform.Find(layout + "/" + placement[0] + "/" + placement[1]);
                Assert.True(gesture.gameObject.activeSelf);
                Assert.Equal(Vector3.zero, gesture.localPosition);
                var description = card.WeaponBack.transform.Find(layout + "/" + placement[2]).GetComponent<TextMesh>();
                Assert.Equal(LocalizationUtility.GetLocalizedString(placement[3]), description.text);
            }
        }

        [Fact]
        public void AfterThePreventMonitorReportsCardsNoLongerOpen()
        {
            var prevent = Make<AbstractMonitorBehaviour>();
            var card = new CardScene(prevent);

            // The monitor reports before DisplayCardInfo is called. The dialog must remember the
            // report, because it does not react to it at the moment of opening.
            prevent.OnReported(EventArgs.Empty);
            card.Dialog.DisplayCardInfo(1);

            Assert.False(card.Dialog.IsShowing);
            Assert.False(card.CardInfo.activeSelf);
            Assert.True(card.Inventory.activeSelf);
        }

        [Fact]
        public void CardArtIsLoadedByNameAndUnloadedWhenReplacedOrWhenItsProviderGoes()
        {
            var icons = Make<CardIconProviderBehaviour>("_atlasResourcesPath", "Cards/CategoryIcons");
            var art = Make<CardTextureProviderBehaviour>("_baseResourcePath", "Cards/Images");

            var icon = icons.GetCardIconSprite("FA_CATEGORY_ICON_3");
            Assert.Equal("FA_CATEGORY_ICON_3", icon.name);
            // An unknown icon name gives null and a warning that names it, not an exception.
            Assert.Null(icons.GetCardIconSprite("FA_CATEGORY_ICON_9"));
            Assert.Contains(EngineHost.Log, l => l.Key == LogType.Warning && l.Value.Contains("FA_CATEGORY_ICON_9"));
            var first = art.GetTexture("FA_CARD_IMAGE_2");
            Assert.Equal("FA_CARD_IMAGE_2", first.name);
            // Holding the same object that Resources.Load returns shows the provider loaded it
            // from Cards/Images by name.
            Assert.Same(first, Resources.Load("Cards/Images/FA_CARD_IMAGE_2"));
            var second = art.GetTexture("FA_CARD_IMAGE_3");
            // Asking for a second texture unloads the first. A fresh Resources.Load then returns a
            // different object from the one kept earlier.
            Assert.NotSame(first, Resources.Load("Cards/Images/FA_CARD_IMAGE_2"));

            // Destroy takes effect at the end of the frame, so a frame is run first. Then the
            // loaded art and icon are checked to have been released.
            Object.Destroy(icons.gameObject);
            Object.Destroy(art.gameObject);
            EngineHost.RunFrame();
            Assert.NotSame(second, Resources.Load("Cards/Images/FA_CARD_IMAGE_3"));
            Assert.NotSame(icon, Resources.LoadAll<Sprite>("Cards/CategoryIcons").Single(s => s.name == "FA_CATEGORY_ICON_3"));
        }

        [Theory]
        [InlineData("The quick brown fox jumps over the lazy dog")]
        [InlineData("Supercalifragilisticexpialidocious")]
        public void TextIsWrappedAndSizedToFitItsBox(string content)
        {
            var text = new GameObject("fun fact").AddComponent<TextMesh>();
            var renderer = text.gameObject.AddComponent<MeshRenderer>();
            text.text = content;
            // The box is 10 wide by 4 high. The first case has to wrap onto several lines, and the
            // single long word in the second can only fit by shrinking the character size.
            var scaler = Add<TextMeshContentScalerBehaviour>(text.gameObject, "_maxWidth", 10f, "_maxHeight", 4f);
            var began = Add<UI.ContentScalerFittingBeganActiveConditionBehaviour>(text.gameObject, "_contentScaler", scaler);
            var events = string.Empty;
            began.Met += (sender, e) => events += "began ";
            scaler.ContentFittingFinished += (sender, e) => events += "finished";

            scaler.FitContent();

            // The condition behaviour reports the start of fitting before the scaler reports that
            // it has finished. Both happen within FitContent, with no frame run.
            Assert.Equal("began finished", events);
            // Fitting may only add line breaks and move spaces. Once these are removed, the
            // characters must match the input.
            Assert.Equal(content.Replace(" ", string.Empty), text.text.Replace(" ", string.Empty).Replace(Environment.NewLine, string.Empty));
            // Width and height are allowed half a unit of tolerance, and the height must stay
            // within 3.5 to 4.5.
            Assert.True(renderer.bounds.size.x <= 10.5f, "width " + renderer.bounds.size.x);
            Assert.InRange(renderer.bounds.size.y, 3.5f, 4.5f);
            Assert.InRange(text.characterSize, 0.1f, 1.25f);
        }
    }
}

/*
 * Takes the card dialog rig through a full viewing of card 29. The test shows the card, flips it
 * with swipes, closes it with a tap and reopens it, while counting the static CardDismissed event.
 */
using System;
using StaticData;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class CardFlipViewerTests : EngineTest
    {
        [Fact]
        public void SwipesFlipTheIdleOpenCardOnceEachAndATapClosesIt()
        {
            var card = new CardDialogRig();
            var dismissed = 0;
            EventHandler<EventArgs> onDismissed = (sender, e) => dismissed++;
            // CardDismissed is static, so the handler is removed in finally; otherwise it would
            // keep counting dismissals in later tests.
            CardInfoModalDialogBehaviour.CardDismissed += onDismissed;
            try
            {
                card.Dialog.DisplayCardInfo(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(29));
                EngineHost.RunFrames(3);
                Assert.True(card.Manipulator.IsIdle());

                // A left swipe flips to the back: FrontShowing changes at once, while the animator
                // needs frames to reach OpenBack.
                card.Touch(-0.5f, 0.1f);
                Assert.False(card.Manipulator.FrontShowing);
                EngineHost.RunFrames(15);
                Assert.True(card.Animator.GetCurrentAnimatorStateInfo(0).IsName(CardDialogRig.OpenBack));
                // Two right swipes are sent with no frames between them, and the card is expected
                // to end on the front rather than flip twice.
                card.Touch(0.5f, 0.1f);
                card.Touch(0.5f, 0.1f);
                EngineHost.RunFrames(15);
                Assert.True(card.Animator.GetCurrentAnimatorStateInfo(0).IsName(CardDialogRig.OpenFront));

                // A touch with no movement is a tap, and the tap closes the card within two
                // frames, firing CardDismissed exactly once.
                card.Touch(0f, 0.1f);
                EngineHost.RunFrames(2);
                Assert.False(card.Dialog.IsShowing);
                Assert.Equal(1, dismissed);
                // After it is reopened, the card flips on a swipe again.
                card.Dialog.DisplayCardInfo(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(29));
                EngineHost.RunFrames(3);
                card.Touch(-0.5f, 0.1f);
                Assert.False(card.Manipulator.FrontShowing);
            }
            finally
            {
                CardInfoModalDialogBehaviour.CardDismissed -= onDismissed;
            }
        }
    }
}

/*
 * Plays the click sound and activates the clicked item at once, with no busy check or camera pan.
 */
using UnityEngine;
using DG.Tweening;
using UI;
using Scripts.SoundEffects;

namespace Settings {
    public class SimpleMenuItemClickHandlerBehaviour : AbstractMenuItemClickHandler
    {
        public override void MenuItemClicked(IMenuItem itemClicked)
        {
            UISounds.Instance.PlaySound(Sound.ButtonClick);
            itemClicked.Activate();
        }
    }

}

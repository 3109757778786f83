/*
 * Handles a click on a main menu item when nothing else is in progress: plays the click sound,
 * then either activates an item already near the screen center or pans the camera to it first.
 * After the pan, it activates the item once the camera stops. Activation plays a sound, pushes the
 * other hexagons away, runs the press animation and calls Activate after the clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Settings {

public class MainMenuItemClickHandler : AbstractMenuItemClickHandler
{
	[SerializeField] private PanToThenAnimateQueueBehaviour _unlocker;
	[SerializeField] private PanningCameraBehaviour _cameraMovement;
	[SerializeField] private HexagonGridBehaviour _hexagons;
	[SerializeField] private PushAwayBehaviour _pusher;

	[SerializeField] private string _clickedButtonAnimationTrigger = "pressed";
    [SerializeField] private AnimationClip _clickAnimation;

	[SerializeField] private Scripts.SoundEffects.BankedAudioSourceBehaviour _menuItemActivateSound;

	Coroutine _loadSceneCR;

	public override void MenuItemClicked(IMenuItem itemClicked) {
		if (!IsMenuBusy()) {
			Scripts.SoundEffects.UISounds.Instance.PlaySound(Scripts.SoundEffects.Sound.ButtonClick);
			if (IsItemCenteredOnCamera(itemClicked)) {
				_loadSceneCR = StartCoroutine(ActivateMenuItem(itemClicked));
			} else {
				StartCoroutine(CenterCameraOnItem(itemClicked));
			}
		} else {
			Debug.Log("MainMenuItemClickHandler: BUSY ");
		}
	}

	bool IsMenuBusy() {
		Debug.Log("MainMenuItemClickHandler: UNLOCKER: " + _unlocker.IsAnimating);
		Debug.Log("MainMenuItemClickHandler: CAM MOVMENT: " + _cameraMovement.IsMoving);
		Debug.Log("MainMenuItemClickHandler: LOAD SCENE " + _loadSceneCR);
		// Busy while the unlock queue has items, the camera is moving, or an activation coroutine
		// has started. _loadSceneCR is never cleared in this class, so after one activation every
		// later click is ignored.
		return _unlocker.IsAnimating || _cameraMovement.IsMoving || _loadSceneCR != null;
	}

	bool IsItemCenteredOnCamera(IMenuItem itemClicked) {
		return _cameraMovement.IsPositionNearScreenCenter(itemClicked.LocalPosition);
	}
		
	IEnumerator ActivateMenuItem(IMenuItem menuItem) {
		_menuItemActivateSound.Play();

		_pusher.PushAwayFrom(menuItem.GameObject, _hexagons.Hexagons.Values);
		menuItem.PlayAnimation(_clickedButtonAnimationTrigger, _clickAnimation);
        yield return new WaitForSeconds(_clickAnimation.length);

        menuItem.Activate();
	}

	IEnumerator CenterCameraOnItem(IMenuItem menuItem) {
		_cameraMovement.MoveToPosition(menuItem.LocalPosition);
		// Waits one frame at a time until the pan ends; an instant snap skips the wait.
		while (_cameraMovement.IsMoving) {
			yield return null;
		}
		_loadSceneCR = StartCoroutine(ActivateMenuItem(menuItem));
	}
}
}

/*
 * Works through a queue of menu items one at a time. For the front item it pans the camera, waits
 * for FinishedMove, then plays the unlock animation with its sound. On FinishedAnimation it drops
 * that item and moves to the next. IsAnimating stays true from the first enqueue until the queue
 * is empty, pans included.
 */
using UnityEngine;
using System.Collections.Generic;
using Scripts.SoundEffects;

namespace Settings {
	public class PanToThenAnimateQueueBehaviour : MonoBehaviour {
		[SerializeField] private string _animationTriggerName = "unlock";
		[SerializeField] private AnimationClip _animationClip;
		[SerializeField] private BankedAudioSourceBehaviour _animationAudio;

		[SerializeField] private PanningCameraBehaviour _camera;

		private List<IMenuItem> _itemQueue = new List<IMenuItem>();
		private IMenuItem _currentItem;


		public bool IsAnimating { get { return _itemQueue.Count > 0; } }

		public void EnqueueItem(IMenuItem item) {
			// Duplicates are ignored. A new item only starts moving when nothing is current.
			if (!_itemQueue.Contains(item)) {
				_itemQueue.Add(item);
				MoveToNextItem();
			}
		}

		private void MoveToNextItem() {
			if (_itemQueue.Count > 0 && _currentItem == null) {
				Debug.Log("PanToThenAnimateQueueBehaviour: MOVE TO POO ");
				_currentItem = _itemQueue[0];
				_camera.FinishedMove += FinishedMove;
				_camera.MoveToPosition(_currentItem.LocalPosition);
			}
		}

		private void FinishedMove(object sender, PanningCameraBehaviour.FinishedMoveArgs e) {
			_camera.FinishedMove -= FinishedMove;
			StartNextAnimation();
		}

		private void StartNextAnimation() {
			if (_currentItem != null && !_currentItem.IsAnimating) {
				// Removing before adding keeps a single FinishedAnimation subscription on the
				// item.
				_currentItem.FinishedAnimation -= FinishedAnimation;
				_currentItem.FinishedAnimation += FinishedAnimation;
				if (_animationAudio != null) {
					_animationAudio.Play();
				}
				Debug.Log("======= PLAYING ANIMATION: " + _animationTriggerName + "   " + _animationClip);
				_currentItem.PlayAnimation(_animationTriggerName, _animationClip);
			}
		}

		private void FinishedAnimation(object sender, System.EventArgs e) {
			var item = sender as IMenuItem;
			if (item == _currentItem) {	//Double Check...should not happen (subscription should be removed when it fires)
				item.FinishedAnimation -= FinishedAnimation;
				// The current item is always at index 0, since items are added at the end and only
				// the front is removed.
				_itemQueue.RemoveAt(0);
				_currentItem = null;
				MoveToNextItem();
			} else {
				Debug.LogError("Unexpectedly finished animation on " + item.Name);
			}
		}
	}
}

using System;
using System.Collections;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.Serialization;

namespace Settings
{
    /// <summary>
    /// Abstract behaviour for a menu item that forwards clicks, reports activation and plays its unlock
    /// animation.
    /// </summary>
    public abstract class AbstractMenuItemBehaviour : MonoBehaviour, IMenuItem
    {
        [SerializeField]
        private AbstractMenuItemClickHandler _menuHandler;

        [SerializeField]
        private PanToThenAnimateQueueBehaviour _menuUnlocker;

        [SerializeField]
        private Animator _animator;

        [FormerlySerializedAs("_loadSceneMonitor")]
        [SerializeField]
        private MonitorReportedBehaviour _activateMonitor;

        [SerializeField]
        private GameObject _lockedUI;

        [SerializeField]
        private GameObject _unlockedUI;

        private Coroutine _animationCR;

        /// <summary>
        /// Raised when an unlock animation has finished playing.
        /// </summary>
        public event EventHandler<EventArgs> FinishedAnimation;

        public Vector3 LocalPosition
        {
            get { return transform.localPosition; }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets whether the animator is playing a menu unlock sequence.
        /// </summary>
        public bool IsAnimating
        {
            get { return _animationCR != null; }
        }

        public abstract bool IsUnlocked { get; set; }
        public abstract bool WasRevealed { get; set; }

        private void Start()
        {
            // Shows the unlocked look only once the item has been revealed. Unlocked but
            // unrevealed items stay locked until their animation plays, unless no unlocker is
            // assigned to play it.
            SetVisualUnlockStatus(IsUnlocked && (WasRevealed || _menuUnlocker == null)); 

            // Queues the reveal animation only for unlocked, unrevealed items. WasRevealed is
            // persisted when that animation finishes.
            if (IsUnlocked && !WasRevealed && _menuUnlocker != null)
            {
                _menuUnlocker.EnqueueItem(this);
                FinishedAnimation += HasShownUnlock_FinishedAnimation;
            }
        }

        private void HasShownUnlock_FinishedAnimation(object sender, EventArgs e)
        {
            // The handler detaches itself, so WasRevealed is set only once.
            FinishedAnimation -= HasShownUnlock_FinishedAnimation;
            WasRevealed = true;
        }

        public void Clicked()
        {
            _menuHandler.MenuItemClicked(this);
        }

        public void Activate()
        {
            _activateMonitor.Report();
        }



        /// <summary>
        /// Ignored while another animation is running. Without an animator or clip, the unlock look
        /// is applied, but no coroutine runs and FinishedAnimation never fires.
        /// </summary>
        public void PlayAnimation(string animationTriggerName, AnimationClip clip)
        {
            if (_animationCR == null)
            {
                SetVisualUnlockStatus(true);

                if (_animator != null)
                {
                    _animator.SetTrigger(animationTriggerName);

                    if (clip != null)
                    {
                        _animationCR = StartCoroutine(WaitForAnimationFinish(clip));
                    }
                }
            }
        }

        private IEnumerator WaitForAnimationFinish(AnimationClip clip)
        {
            // Waits the clip's length in scaled time as an estimate of when the animation ends. No
            // animator state is checked.
            yield return new WaitForSeconds(clip.length);
            // Cleared before the event is raised so handlers see IsAnimating as false and can
            // start another animation.
            _animationCR = null;

            if (FinishedAnimation != null)
            {
                FinishedAnimation(this, EventArgs.Empty);
            }
        }

        protected void SetVisualUnlockStatus(bool isUnlocked)
        {
            _lockedUI.SetActive(!isUnlocked);
            _unlockedUI.SetActive(isUnlocked);
        }
    }
}

/*
 * Drives a card's Animator from tap and swipe input. Tap and swipe handlers are attached only when
 * the animator reports entering the open-front or open-back state. They are detached again when
 * the card info dialog is dismissed or this object is destroyed. A tap fires the close trigger. A
 * swipe is accepted only while the card rests in an open state; it fires one of four flip
 * triggers, chosen by the face showing and the swipe direction, and then toggles FrontShowing.
 * PrepareCardOpening sets the starting face and fires the matching open trigger.
 */
using System;
using AnimatorUtilities;
using Attributes;
using InputUtilities;
using ForceAwarenessInventory;
using UnityEngine;
using Scripts.SoundEffects;

namespace ForceAwareness
{
    public class TapSwipeCardManipulatorBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Require]
        TapSwipeDetectorBehaviour _tapSwipeDetector;
        
        [SerializeField]
        [Require]
        AnimatorStateChangedReporterBehaviour _animatorStateChangedReporter;
        
        [SerializeField]
        [Require]
        Animator _cardAnimator;
        
        [SerializeField]
        string _rightFlipToFrontTriggerName;
        
        [SerializeField]
        string _leftFlipToFrontTriggerName;
        
        [SerializeField]
        string _rightFlipToBackTriggerName;
        
        [SerializeField]
        string _leftFlipToBackTriggerName;
        
        [SerializeField]
        string _openToFrontTriggerName;
        
        [SerializeField]
        string _openToBackTriggerName;
        
        [SerializeField]
        string _closeTriggerName;
        
        /// <summary>
        /// Tracks which face the card shows as far as this class knows. PrepareCardOpening sets it
        /// and each accepted swipe flips it; SetFlipTrigger and the close trigger leave it
        /// unchanged.
        /// </summary>
        public bool FrontShowing { get; private set; }
        
        [SerializeField]
        string _openFrontStateName;
        
        [SerializeField]
        string _openBackStateName;

        /// <summary>
        /// Guards against subscribing to the detector twice, since StateEntered can report an open
        /// state more than once.
        /// </summary>
        bool _tapSwipeDetectorRegistered = false;
        int _openFrontStateNameHash;
        int _openBackStateNameHash;
        private bool _isTouchControlEnabled = true;
        public bool IsTouchControlEnabled
        {
            get
            {
                return _isTouchControlEnabled;
            }
            set
            {
                _isTouchControlEnabled = value;
            }
        }
        
        private void Awake()
        {
            // CardDismissed is static, so the matching removal in OnDestroy keeps a destroyed card
            // from still being called.
            CardInfoModalDialogBehaviour.CardDismissed += CardInfoModalDialogBehaviour_CardDismissed;
            _animatorStateChangedReporter.StateEntered += _animatorStateChangedReporter_StateEntered;
            // The names are hashed once here so StateEntered can compare them against
            // shortNameHash without rehashing on every state change.
            _openFrontStateNameHash = Animator.StringToHash(_openFrontStateName);
            _openBackStateNameHash = Animator.StringToHash(_openBackStateName);
        }

        private void OnDestroy()
        {
            if(_tapSwipeDetectorRegistered)
            {
                UnregisterForTapsAndSwipes();
            }

            if(_animatorStateChangedReporter != null)
            {
                _animatorStateChangedReporter.StateEntered -= _animatorStateChangedReporter_StateEntered;
            }

            CardInfoModalDialogBehaviour.CardDismissed -= CardInfoModalDialogBehaviour_CardDismissed;
        }

        private void RegisterForTapsAndSwipes()
        {
            _tapSwipeDetectorRegistered = true;
            _tapSwipeDetector.SwipeOccurred += _tapSwipeDetector_SwipeOccurred;
            _tapSwipeDetector.TapOccurred += _tapSwipeDetector_TapOccurred;
        }

        private void UnregisterForTapsAndSwipes()
        {
            _tapSwipeDetectorRegistered = false;
            _tapSwipeDetector.SwipeOccurred -= _tapSwipeDetector_SwipeOccurred;
            _tapSwipeDetector.TapOccurred -= _tapSwipeDetector_TapOccurred;
        }

        private void CardInfoModalDialogBehaviour_CardDismissed(object sender, EventArgs e)
        {
            // Removing handlers that were never added is a no-op for C# events, so this also works
            // if the card never reached an open state. The next open-state entry registers again.
            UnregisterForTapsAndSwipes();
        }

        private void _tapSwipeDetector_TapOccurred(object sender, EventArgs e)
        {
            if(_isTouchControlEnabled)
            {
                SetCloseTrigger();
            }
        }

        public void SetCloseTrigger()
        {
            if(_cardAnimator != null)
            {
                _cardAnimator.SetTrigger(_closeTriggerName);
            }
        }

        public void ResetTriggers()
        {
            if(_cardAnimator != null)
            {
                _cardAnimator.ResetTrigger(_closeTriggerName);
                _cardAnimator.ResetTrigger(_rightFlipToFrontTriggerName);
                _cardAnimator.ResetTrigger(_leftFlipToFrontTriggerName);
                _cardAnimator.ResetTrigger(_rightFlipToBackTriggerName);
                _cardAnimator.ResetTrigger(_leftFlipToBackTriggerName);
                _cardAnimator.ResetTrigger(_openToFrontTriggerName);
                _cardAnimator.ResetTrigger(_openToBackTriggerName);
            }
        }

        private void _tapSwipeDetector_SwipeOccurred(object sender, RightLeftSwipeArgs e)
        {
            // A swipe made during an animation or transition is dropped completely: no sound, no
            // trigger and no face toggle.
            if(_isTouchControlEnabled && IsIdle())
            {
                Scripts.SoundEffects.UISounds.Instance.PlaySound(Sound.Transition);
                string triggerName = string.Empty;

                // Example: with the front showing, a right swipe picks
                // _rightFlipToBackTriggerName; with the back showing, a left swipe picks
                // _leftFlipToFrontTriggerName.
                if(FrontShowing)
                {
                    if(e.SwipedRight)
                    {
                        triggerName = _rightFlipToBackTriggerName;
                    }
                    else
                    {
                        triggerName = _leftFlipToBackTriggerName;
                    }
                }
                else
                {
                    if(e.SwipedRight)
                    {
                        triggerName = _rightFlipToFrontTriggerName;
                    }
                    else
                    {
                        triggerName = _leftFlipToFrontTriggerName;
                    }
                }

                // A trigger name left blank in the inspector skips SetTrigger, but FrontShowing is
                // still toggled below.
                if(!string.IsNullOrEmpty(triggerName))
                {
                    _cardAnimator.SetTrigger(triggerName);
                }
                
                FrontShowing = !FrontShowing;
            }
        }

        public void PrepareCardOpening(bool openToFront)
        {
            FrontShowing = openToFront;

            if(FrontShowing)
            {
                _cardAnimator.SetTrigger(_openToFrontTriggerName);
            }
            else
            {
                _cardAnimator.SetTrigger(_openToBackTriggerName);
            }
        }

        /// <summary>
        /// Idle means layer 0 is in the open-front or open-back state and is not blending toward
        /// another state.
        /// </summary>
        public bool IsIdle()
        {
            return ((_cardAnimator.GetCurrentAnimatorStateInfo(0).IsName(_openFrontStateName) 
                || _cardAnimator.GetCurrentAnimatorStateInfo(0).IsName(_openBackStateName))
                && !_cardAnimator.IsInTransition(0));
        }

        /// <summary>
        /// Always fires the right flip to the back, whatever face is showing, and does not update
        /// FrontShowing.
        /// </summary>
        public void SetFlipTrigger()
        {
            _cardAnimator.SetTrigger(_rightFlipToBackTriggerName);
        }

        private void _animatorStateChangedReporter_StateEntered(object sender, AnimatorStateChangedEventArgs e)
        {
            // Registers only on the first open-state entry. Later entries while already registered
            // are ignored.
            if(!_tapSwipeDetectorRegistered)
            {
                if(e.StateInfo.shortNameHash == _openFrontStateNameHash 
                || e.StateInfo.shortNameHash == _openBackStateNameHash)
                {
                    RegisterForTapsAndSwipes();
                }
            }
        }
    }
}

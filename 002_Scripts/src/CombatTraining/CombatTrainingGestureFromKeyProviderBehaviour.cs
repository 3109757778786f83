using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using InputUtilities;
using ForceAwareness;

namespace CombatTraining
{
    /// <summary>
    /// Handles spawning of gesture objects for combat training gestures.
    /// </summary>
    public class CombatTrainingGestureFromKeyProviderBehaviour : MonoBehaviour
    {
        [SerializeField]
        private TapSwipeDetectorBehaviour _tapSwipeDetector;

        [SerializeField]
        private TapSwipeCardManipulatorBehaviour _tapSwipeCardManipulator;

        /// <summary>
        /// Key-to-animator pairs set in the inspector, and a duplicate key logs an error and keeps
        /// only the first entry.
        /// </summary>
        [SerializeField]
        private List<SerializedCombatTrainingGesture>  _serializedGestures = new List<SerializedCombatTrainingGesture>();
        private Dictionary<string, Animator> _gestures;
        private Dictionary<string, Animator> Gestures
        {
            get
            {
                // Built lazily so lookups work even when called before Awake.
                InitializeGestureMap();
                return _gestures;
            }
        }
        [SerializeField]
        private float _enableGesturesDelay = 0.15f;

        [SerializeField]
        private float _disableGesturesDelay = 0.15f;

        private List<Animator> _gesturesInUse = new List<Animator>();

        private void Awake()
        {
            CardInfoModalDialogBehaviour.CardDismissed += CardInfoModalDialogBehaviour_CardDismissed;
            _tapSwipeDetector.SwipeOccurred += _tapSwipeDetector_SwipeOccurred;
            InitializeGestureMap();
        }

        /// <summary>
        /// Builds the key to gesture map from the gestures set up in the inspector
        /// </summary>
        private void InitializeGestureMap()
        {
            if (_gestures == null)
            {
                _gestures = new Dictionary<string, Animator>();
                foreach (SerializedCombatTrainingGesture serializedGesture in _serializedGestures)
                {
                    if (!_gestures.ContainsKey(serializedGesture.Key))
                    {
                        _gestures.Add(serializedGesture.Key, serializedGesture.GestureAnimator);
                        // Each gesture starts hidden until a card front is shown.
                        serializedGesture.GestureAnimator.gameObject.SetActive(false); // make sure we always turn the gestures off on initialization
                    }
                    else
                    {
                        Debug.LogError("CombatTrainingGestureFromKeyProviderBehaviour has multiple gestures with the same key \"" + serializedGesture.Key + "\"");
                    }
                }
            }
        }

        private void OnDestroy()
        {
            CardInfoModalDialogBehaviour.CardDismissed -= CardInfoModalDialogBehaviour_CardDismissed;
            if (_tapSwipeDetector != null)
            {
                _tapSwipeDetector.SwipeOccurred -= _tapSwipeDetector_SwipeOccurred;
            }
        }

        /// <summary>
        /// Only reacts when the manipulator is idle, and the side now showing decides whether the
        /// gestures in use appear or hide.
        /// </summary>
        private void _tapSwipeDetector_SwipeOccurred(object sender, RightLeftSwipeArgs e)
        {
            // if idle we are moving towards the front now
            if(_tapSwipeCardManipulator.IsIdle())
            {
                if(_tapSwipeCardManipulator.FrontShowing)
                {
                    StartCoroutine(CR_EnableGestureAnimatorsAfterDelay());
                }
                else
                {
                    StartCoroutine(CR_DisableGestureAnimatorsAfterDelay());
                }
            }
        }

        /// <summary>
        /// Wait for the close animation to end before hiding gestures
        /// </summary>
        /// <returns></returns>
        private IEnumerator CR_DisableGestureAnimatorsAfterDelay()
        {
            // Waits for the flip animation before hiding, so the gestures do not vanish mid-flip.
            yield return new WaitForSeconds(_disableGesturesDelay);
            foreach (Animator gestureAnimator in _gesturesInUse)
            {
				gestureAnimator.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Wait for the open animation to end before showing the gestures
        /// </summary>
        /// <returns></returns>
        private IEnumerator CR_EnableGestureAnimatorsAfterDelay()
        {
            yield return new WaitForSeconds(_enableGesturesDelay);
            foreach (Animator gestureAnimator in _gesturesInUse)
            {
            	gestureAnimator.gameObject.SetActive(true);
            }
        }

        private void CardInfoModalDialogBehaviour_CardDismissed(object sender, System.EventArgs e)
        {
            // turn the gestures off once the card if off again.
            // we make them children of this so they modal dialog container doesn't have any impact.
            // the objects are kept alive here so it's faster to load if we open the card again
            foreach (Animator gestureAnimator in _gesturesInUse)
            {
                gestureAnimator.transform.parent = transform;
                gestureAnimator.gameObject.SetActive(false);
            }

            // Only the in-use list is emptied, and the map still owns the objects.
            _gesturesInUse.Clear();
        }

        /// <summary>
        /// The method to call when adding gestures, with a key that's unique to each type of gesture.
        /// The gesture object is looked up in the gesture map built from the inspector.
        /// 
        /// The object returned is kept track of and turned off when the combat training gestures are turned off
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public GameObject GetGestureObject(string key)
        {
            Animator gestureAnimator;
            // Requesting the same key twice adds the animator to the in-use list twice.
            if (Gestures.TryGetValue(key, out gestureAnimator))
            {
                _gesturesInUse.Add(gestureAnimator);
            }
            else
            {
                Debug.LogError("Invalid key passed to CombatTrainingGestureFromKeyProviderBehaviour - " + key);
                return null;
            }

            return gestureAnimator.gameObject;
        }
    }
}

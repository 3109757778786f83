/*
 * Plays a card automatically once a holocron cube opens: it hides the back button, shows the
 * front, flips, shows the back, closes, and then raises Dismissed. It listens to a static event
 * from Start until OnDestroy.
 */
using System;
using UnityEngine;
using System.Collections;
using ForceAwareness;
using Scripts.ForceAwarenessInventory;

namespace Scripts.ForceAwareness
{
    public class AutoFlipAndDismissBehaviour : MonoBehaviour, IAutoDismissable
    {
        [SerializeField] 
        private TapSwipeCardManipulatorBehaviour _cardManipulator;

        [SerializeField]
        private GameObject _backButton;

        [SerializeField] 
        private float _frontShowTime = 1.5f;
        
        [SerializeField]
        private float _backShowTime = 2.0f;

        public event EventHandler<EventArgs> Dismissed;

        void Start()
        {
            HolocronCubeBehaviour.HolocronCubeOpened += HolocronCubeBehaviour_HolocronCubeOpened;
        }

        private void HolocronCubeBehaviour_HolocronCubeOpened(object sender, HolocronCubeOpenEventArgs e)
        {
            // Each cube opening starts its own coroutine, so openings close together run
            // overlapping sequences.
            StartCoroutine(AutoFlipAndDismiss());
            _backButton.SetActive(false);
        }

        /// <summary>
        /// With the defaults, Dismissed fires 1.5 + 2.0 + 1.0 = 4.5 seconds after the cube opens.
        /// </summary>
        IEnumerator AutoFlipAndDismiss()
        {
            yield return new WaitForSeconds(_frontShowTime);
            _cardManipulator.SetFlipTrigger();
            yield return new WaitForSeconds(_backShowTime);
            _cardManipulator.SetCloseTrigger();
            yield return new WaitForSeconds(1.0f);
            
            if (Dismissed != null)
            {
                Dismissed(this, EventArgs.Empty);
            }
        }

        void OnDestroy()
        {
            // Otherwise the static event would still reference this destroyed object, and stopping
            // the coroutines keeps a pending sequence from touching it.
            HolocronCubeBehaviour.HolocronCubeOpened -= HolocronCubeBehaviour_HolocronCubeOpened;
            StopAllCoroutines();
        }
    }
}

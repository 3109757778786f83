/*
 * Fires the Animator trigger "SplashScreenOver" once, after the splash screen stops showing.
 */
using UnityEngine;

namespace Scripts.Effects
{
    public class SplashScreenEndedTriggerAnimation : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;

        private bool _triggerFired;


        /// <summary>
        /// Polled every frame. The flag makes the trigger fire only once, even though the splash
        /// check stays false from then on.
        /// </summary>
        private void Update()
        {
            if(Application.isShowingSplashScreen == false && _triggerFired == false)
            {
                _triggerFired = true;
                _animator.SetTrigger("SplashScreenOver");
            }
        }
    }
}

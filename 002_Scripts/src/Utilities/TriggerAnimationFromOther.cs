using UnityEngine;
namespace Utilities
{
    /// <summary>
    /// Public methods let other components or UI events fire either serialized trigger on the
    /// referenced Animator.
    /// </summary>
    public class TriggerAnimationFromOther : MonoBehaviour
    {   
        /// <summary>
        /// The animator to trigger
        /// </summary>
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// A trigger
        /// </summary>
        [SerializeField]
        private string _trigger1;

        /// <summary>
        /// A second arbitrary trigger
        /// </summary>
        [SerializeField]
        private string _trigger2;

        /// <summary>
        /// Fire the first animation
        /// </summary>
        public void TriggerAnimation1()
        {
            // A trigger stays set until a transition consumes it, so repeated calls before then
            // have no further effect.
            _animator.SetTrigger(_trigger1);
        }

        /// <summary>
        /// Fire the second animation
        /// </summary>
        public void TriggerAnimation2()
        {
            _animator.SetTrigger(_trigger2);
        }
    }
}

/*
 * Turns force effects received by this object into impulses on its Rigidbody, scaled by a
 * multiplier.
 */
using UnityEngine;

namespace ForceEffects
{
    [RequireComponent(typeof(ForceEffectReceiverBehaviour))]
    [RequireComponent(typeof(Rigidbody))]
    public class MoveRigidBodyForceReceiverBehaviour : MonoBehaviour
    {
        private Rigidbody _rigidBody;

        private ForceEffectReceiverBehaviour _forceEffectReceiver;

        [SerializeField]
        private float _effectMultiplier = 1;

        void Awake()
        {
            _rigidBody = GetComponent<Rigidbody>();

            _forceEffectReceiver = GetComponent<ForceEffectReceiverBehaviour>();

            _forceEffectReceiver.ForceEffectReceived += ForceEffectReceiverBehaviour_ForceEffectReceived;
        }

        void ForceEffectReceiverBehaviour_ForceEffectReceived(object sender, ForceEffectEventArgs e)
        {
            // Impulse mode applies the force as a change in momentum, so mass matters. A force of
            // (0, 0, 5) with a multiplier of 2 gives (0, 0, 10), which changes the velocity of a 2
            // kg body by 5 along z.
            _rigidBody.AddForce(e.Force * _effectMultiplier, ForceMode.Impulse);
        }

        private void OnDestroy()
        {
            if (_forceEffectReceiver != null)
            {
                _forceEffectReceiver.ForceEffectReceived -= ForceEffectReceiverBehaviour_ForceEffectReceived;
            }
        }
    }
}

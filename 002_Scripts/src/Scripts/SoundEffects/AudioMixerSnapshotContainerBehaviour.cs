/*
 * Holds one required AudioMixerSnapshot and passes TransitionTo calls straight to it, so other
 * components can blend the mixer to that snapshot over the given time.
 */
using Attributes;
using UnityEngine;
using UnityEngine.Audio;

namespace Scripts.SoundEffects
{
    public class AudioMixerSnapshotContainerBehaviour : MonoBehaviour
    {
        #region Serialized Members
        [SerializeField, Require] 
        private AudioMixerSnapshot _mixerSnapshot;
        #endregion // Serialized Members
        
        public void TransitionTo(float timeToReach) 
        {
            _mixerSnapshot.TransitionTo(timeToReach);
        }
    }
}

/*
 * For each collision reported by the linked reporter, scales the banked source's volume by impact
 * speed and plays a random clip from this component's own bank instead of the source's.
 */
using Attributes;
using UnityEngine;

namespace Scripts.SoundEffects
{
    public class PlayOverriddenSoundOnCollidedReportedBehaviour : MonoBehaviour
    {
        #region Serialized Members
        [SerializeField]
        [Require]
        private BankedAudioSourceBehaviour _source;

        [SerializeField]
        private AudioBank _audioBank;
        
        [SerializeField, Require]
        private CollisionReporterBehaviour _collisionReporter;

        /// <summary>
        /// Maps normalized speed to volume; the default is the straight line from (0,0) to (1,1).
        /// </summary>
        [SerializeField]
        private AnimationCurve _velocityVolumeCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        
        [SerializeField]
        private float _maxVelocity = 3.0f;
        
        [SerializeField]
        private float _minVelocity = 1.0f;
        
        #endregion // Serialized Members

        void Awake()
        {
            _collisionReporter.Collided += _collisionReporter_Collided;
        }

        void _collisionReporter_Collided(object sender, CollisionReporterBehaviour.CollidedEventArgs e)
        {
            float relativeVelocity = e.Collision.relativeVelocity.magnitude;

            // Only impacts strictly faster than _minVelocity make a sound; slower ones leave the
            // volume untouched.
            if (relativeVelocity > _minVelocity)
            {
                float usableRange = _maxVelocity - _minVelocity;
                relativeVelocity -= _minVelocity;
                relativeVelocity = Mathf.Clamp(relativeVelocity, 0.0f, usableRange);

                // With min 1 and max 3, a speed of 2 gives 1 / 2, and 3 or more gives 1.
                float normalizedVelocity = relativeVelocity/usableRange;
                float finalResult = _velocityVolumeCurve.Evaluate(normalizedVelocity);

                if (_source != null)
                {
                    // The volume is set on the shared AudioSource even when Play then starts
                    // nothing because the source is busy and not set to interrupt, so a clip
                    // already playing changes volume too.
                    _source.Source.volume = finalResult;
                    _source.Play(_audioBank);
                }
                else
                {
                    Debug.LogError(string.Format("_source on {0} is null", name));
                }
            }
        }

        void OnDestroy()
        {
            if (_collisionReporter != null)
            {
                _collisionReporter.Collided -= _collisionReporter_Collided;
            }
        }
    }
}

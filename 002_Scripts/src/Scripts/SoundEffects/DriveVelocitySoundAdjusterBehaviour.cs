/*
 * Ties an AudioSource's volume and pitch to the speed reported by a velocity driver, updating only
 * when the drive vector changes and starting from the zero-speed values in Awake.
 */
using UnityEngine;
using Attributes;

namespace Scripts.SoundEffects
{
    public class DriveVelocitySoundAdjusterBehaviour : MonoBehaviour
    {
        #region Serialized Members
        [SerializeField, Require]
        private Drive.VelocityDriverBehaviour _velocityDriver;
        [SerializeField, Require]
        private AudioSource _audioSource;
        [SerializeField]
        private AnimationCurve _pitchCurve;
        [SerializeField]
        private AnimationCurve _volumeCurve;
        [SerializeField]
        private float _maxSpeed = 20.0f;
        [SerializeField]
        private float _minVolume = 0.1f;
        [SerializeField]
        private float _minPitch = 0.1f;
        #endregion

        void Awake()
        {
            _velocityDriver.DriveVectorChanged += VelocityDriver_DriveVectorChanged;
            SetToMagnitude(0.0f);
        }

        void VelocityDriver_DriveVectorChanged(object sender, Drive.DriveVectorChangedEventArgs e)
        {
            SetToMagnitude(e.DriveVector.magnitude);
        }

        /// <summary>
        /// Example: _maxSpeed 20 and speed 10 give 0.5, so with _minVolume 0.1 the volume curve is
        /// sampled at 0.1 + 0.9 × 0.5 = 0.55; at speed 0 it is sampled at 0.1.
        /// </summary>
        private void SetToMagnitude(float magnitude)
        {
            magnitude /= _maxSpeed;
            float volume = _volumeCurve.Evaluate(GetScale(magnitude, _minVolume));
            float pitch = _pitchCurve.Evaluate(GetScale(magnitude, _minPitch));
            SetVolumeAndPitch(volume, pitch);
        }

        private float GetScale(float magnitude, float minimum)
        {
            // Maps 0..1 onto minimum..1; the input isn't clamped, so speeds above _maxSpeed sample
            // the curves past 1.
            float availableRange = 1.0f - minimum;
            float scale = availableRange * magnitude;
            float result = scale + minimum;
            return result;
        }

        void SetVolumeAndPitch(float volume, float pitch)
        {
            _audioSource.volume = volume;
            _audioSource.pitch  = pitch;
        }
    }
}

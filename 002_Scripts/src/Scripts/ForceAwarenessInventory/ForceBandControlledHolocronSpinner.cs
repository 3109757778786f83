/*
 * Turns the holocron to follow the yaw of a Force Band's streamed rotation, and plays a banked
 * sound when the band is shaken. Initialize supplies the streaming adapters and the audio bank,
 * and subscribes to rotation, acceleration and the puzzle-solved reporter. Rotation events
 * calibrate once, after the first second and only once the band is held far enough from pointing
 * down. After that they produce a yaw-only target that Update eases toward each frame. Solving the
 * puzzle stops rotation updates, so the last target stays in place.
 */
using Attributes;
using Connection;
using Connection.Behaviours;
using ModulePresentationV2;
using System;
using Scripts.SoundEffects;
using UnityEngine;

namespace Scripts.ForceAwarenessInventory
{
    public class ForceBandControlledHolocronSpinner : MonoBehaviour
    {
        [Require]
        [SerializeField]
        private AbstractMonitorBehaviour _puzzleSolvedReporter;

        private ForceBandRotationStreamingAdapterBehaviour _rotationStreamingAdapter;
        private ForceBandAccelerationStreamingAdapterBehaviour _accelerationStreamingAdapter;
        /// <summary>
        /// Records that the puzzle-solved handler has already removed the rotation handler.
        /// </summary>
        private bool puzzleSolved;


        private float _offsetAngle;
        /// <summary>
        /// Seconds since this component began updating. Calibration waits until this passes 1.
        /// </summary>
        private float _timer;
        private BankedAudioSourceBehaviour _bankedAudio;

        /// <summary>
        /// Set once the band has been calibrated; until then the target stays at identity.
        /// </summary>
        private bool _startRotating;

        [SerializeField]
        private bool _editorControl;

        [SerializeField]
        private Transform _referenceTransform;

        /// <summary>
        /// Inverse of the band rotation at calibration, so later rotations are measured relative to
        /// that pose.
        /// </summary>
        private Quaternion _toWorldRotation;

        private Quaternion _rotation = Quaternion.identity;

        #region Unity Methods

        private void Start()
        {
            // Detached to the scene root so that setting its rotation during calibration isn't
            // affected by a parent. Because it is no longer a child, OnDestroy has to destroy it
            // explicitly.
            _referenceTransform.parent = null;
        }

        #endregion

        #region Public Methods

        public void Initialize(ForceBandRotationStreamingAdapterBehaviour rotationStreamingAdapter,
            ForceBandAccelerationStreamingAdapterBehaviour accelerationStreamingAdapter,
            BankedAudioSourceBehaviour bankedAudio)
        {
            _bankedAudio = bankedAudio;
            _rotationStreamingAdapter = rotationStreamingAdapter;
            _rotationStreamingAdapter.RotationDataUpdated += RotationStreamingAdapter_RotationDataUpdated;

            _accelerationStreamingAdapter = accelerationStreamingAdapter;
            _accelerationStreamingAdapter.AccelerationDataUpdated += AccelerationStreamingAdapter_AccelerationDataUpdated;

            _puzzleSolvedReporter.Reported += PuzzleSolvedReporter_Reported;
        }

        #endregion

        #region Private methods

        private void AccelerationStreamingAdapter_AccelerationDataUpdated(object sender, AccelerationDataUpdatedEventArgs e)
        {
            // Compares the acceleration vector's magnitude against 0.25. The IsPlaying check keeps
            // a new play from restarting a sound that is already playing.
            if (e.Acceleration.magnitude > 0.25f && !_bankedAudio.IsPlaying)
            {
                _bankedAudio.Play();
            }
        }

        private void SetAudioBank(BankedAudioSourceBehaviour bankedAudio)
        {
            _bankedAudio = bankedAudio;
        }

        private void RotationStreamingAdapter_RotationDataUpdated(object sender, RotationDataUpdatedEventArgs e)
        {
            if (!_startRotating)
            {
                _rotation = Quaternion.identity;
            }

            if (!_startRotating && _timer > 1)
            {
                _referenceTransform.rotation = e.Rotation;

                // The reference transform's forward axis must be more than 80 degrees from
                // straight down. Until it is, calibration is retried on each event.
                if (Vector3.Angle(Vector3.down, _referenceTransform.forward) > 80)
                {
                    _startRotating = true;
                    _toWorldRotation = Quaternion.Inverse(e.Rotation);
                }
            }
            else if (_startRotating)
            {
                // Only the yaw survives: for example, euler angles (10, 45, 5) become (0, 45, 0).
                _rotation = _toWorldRotation * e.Rotation;
                Vector3 euler = _rotation.eulerAngles;
                euler.x = 0;
                euler.z = 0;
                _rotation = Quaternion.Euler(euler);
            }
        }

        private void Update()
        {
            _timer += Time.deltaTime;

            if (!_editorControl)
            {
                // Each frame moves a fraction deltaTime × 3 of the remaining way, about 0.05 at 60
                // frames per second, which smooths the follow.
                transform.rotation = Quaternion.Lerp(transform.rotation, _rotation, Time.deltaTime * 3);
            }
        }

        private void PuzzleSolvedReporter_Reported(object sender, EventArgs e)
        {
            // Unsubscribing freezes _rotation at its last value, so the holocron settles there.
            _rotationStreamingAdapter.RotationDataUpdated -= RotationStreamingAdapter_RotationDataUpdated;
            puzzleSolved = true;
        }

        private void OnDestroy()
        {
            // Unity's object-to-bool check skips adapters that were never set or have already been
            // destroyed.
            if(_rotationStreamingAdapter && !puzzleSolved)
            {
                _rotationStreamingAdapter.RotationDataUpdated -= RotationStreamingAdapter_RotationDataUpdated;
            }

            if(_accelerationStreamingAdapter)
            {
                _accelerationStreamingAdapter.AccelerationDataUpdated -= AccelerationStreamingAdapter_AccelerationDataUpdated;
            }

            if(_puzzleSolvedReporter)
            {
                _puzzleSolvedReporter.Reported -= PuzzleSolvedReporter_Reported;
            }

            if(_referenceTransform != null)
            {
                Destroy(_referenceTransform.gameObject);
            }
        }
        #endregion
    }
}

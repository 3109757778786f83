/*
 * Alignment puzzle: at Start the camera's forward direction is stored as the solve direction, and
 * a hidden sphere is turned a random amount about the vertical axis. After StartReporting, each
 * frame the dot product of the negated solve direction with the sphere's forward drives the decal
 * glow, and while it stays above the threshold a timer counts down. Staying aligned for solveTime
 * seconds plays the optional audio, raises Reported once and stops reporting; leaving alignment
 * resets the timer.
 */
using UnityEngine;
using ModulePresentationV2;
using System;
using Scripts.ForceAwareness;
using Scripts.SoundEffects;
using WebServices;

namespace Scripts.ForceAwarenessInventory
{
    public class DecalPerspectiveAlignedMonitorReportedBehaviour : AbstractMonitorBehaviour
    {
        /// <summary>
        /// Both vectors have unit length, so a dot product above this means they are within about
        /// 20 degrees of each other.
        /// </summary>
        const float COSINE_OF_20ish_DEGREES = 0.9397f;

        [SerializeField]
        DecalGlowModifier _glowModifier;

        [SerializeField]
        Transform _hiddenSphere;

        [SerializeField]
        float solveTime = 0.67f;

        [SerializeField]
        float _maxAngle = 135f;
        [SerializeField]
        float _minAngle = 90f ;

        BankedAudioSourceBehaviour _bankedAudio;

        /// <summary>
        /// Holds the full solve time so the countdown can be restored whenever alignment is lost.
        /// </summary>
        float resetTime;
        Vector3 _solveVector;

        bool _startReporting;

        void Start()
        {
            resetTime = solveTime;
            _solveVector = Camera.main.transform.forward;

            // Gives -1 or +1 with equal odds, so the sphere can be turned either way.
            float randomSign = Mathf.Sign(UnityEngine.Random.value - .5f);

            // The yaw is a random magnitude between the two serialized angles with that sign, for
            // example 110 times -1 giving -110 degrees.
            _hiddenSphere.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(_minAngle, _maxAngle) * randomSign, 0));
        }

        public void StartReporting()
        {
            _startReporting = true;
        }

        public void SetAudio( BankedAudioSourceBehaviour bankedAudio )
        {
            _bankedAudio = bankedAudio;
        }

        void Update()
        {
            if (_startReporting)
            {
                float dotProduct = Vector3.Dot(-_solveVector, _hiddenSphere.forward); //Not sure why this needs its negative version
                UdateDecalGlow(dotProduct);
                ReportIfPuzzleSolved(dotProduct);
            }
        }

        void ReportIfPuzzleSolved( float _dotProduct )
        {
            if (_dotProduct > COSINE_OF_20ish_DEGREES)
            {
                solveTime -= Time.deltaTime;
                // Reports once when the timer runs out; reporting then stops.
                if (solveTime <= 0)
                {
                    _startReporting = false;
                    if (_bankedAudio)
                    {
                        _bankedAudio.Play();
                    }
                    OnReported(EventArgs.Empty);
                }
            }
            else
            {
                // Any frame outside the cone restarts the full countdown, so the alignment has to
                // be held continuously.
                solveTime = resetTime;
            }
        }

        void UdateDecalGlow( float _dotProduct )
        {
            // Facing away gives a negative dot product, which is clamped to 0 before it reaches
            // the glow curve.
            if (_dotProduct > 0)
            {
                _glowModifier.AdjustGlow(_dotProduct);
            }
            else
            {
                _glowModifier.AdjustGlow(0f);
            }
        }
    }
}

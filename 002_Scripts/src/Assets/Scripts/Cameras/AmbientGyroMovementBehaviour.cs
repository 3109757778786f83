/*
 * Turns this object toward a heading-driven look direction while the heading provider reports zero
 * speed, and back toward the path camera's forward once speed is non-zero. Start subscribes the
 * handler to AdjustedHeadingUpdated and OnDestroy removes it. The handler sets the shared _idling
 * flag, which Update reads. While idle, the aim is stepped only when an event arrives; while
 * moving, Update eases the aim every frame.
 */
using Attributes;
using Scripts.Drive;
using UnityEngine;

namespace Assets.Scripts.Cameras
{
    public class AmbientGyroMovementBehaviour : MonoBehaviour
    {

        [Require]
        [SerializeField]
        GyroAdjustedHeadingProviderBehaviour _adjustedHeadingProvider;

        [SerializeField]
        Transform _pathCameraTransform;

        [SerializeField]
        int _maxYaw = 30;

        [SerializeField]
        float _rotationSpeed = 1.0f;

        /// <summary>
        /// Starts true so Update does nothing until an event reports a non-zero speed.
        /// </summary>
        private bool _idling = true;

        void Start()
        {


            if (_adjustedHeadingProvider != null)
            {
                _adjustedHeadingProvider.AdjustedHeadingUpdated += AdjustedHeadingProvider_AdjustedHeadingUpdated;
            }
            else
            {
                Debug.LogWarning("AmbientGyroMovementBehaviour.Start - the gyro adjusted heading provider is null - ambient gyro camera movement will be disabled.");
            }
        }

        void OnDestroy()
        {
            if (_adjustedHeadingProvider != null)
            {
                _adjustedHeadingProvider.AdjustedHeadingUpdated -= AdjustedHeadingProvider_AdjustedHeadingUpdated;
            }
        }

        void AdjustedHeadingProvider_AdjustedHeadingUpdated(object sender, MovementDataUpdatedEventArgs e)
        {
            // Exact comparison, so only a reported speed of exactly zero counts as idle.
            if (e.LatestSpeed == 0.0)
            {
                _idling = true;

                float yaw = (float)e.AdjustedHeading;

                // One wrap into roughly -180..180, e.g. a heading of 270 becomes -90, which the
                // clamp below turns into -30 at the default _maxYaw.
                if (yaw > 180f)
                {
                    yaw -= 360f;
                }
                else if (yaw < -180f)
                {
                    yaw += 360f;
                }

                // Clamps to plus or minus _maxYaw; the last branch covers values still above 180
                // after one wrap, e.g. 600 becomes 240, then -120, then -30.
                if (yaw < 0.0f)
                {
                    yaw = Mathf.Max(yaw, -_maxYaw);
                }
                else if (yaw <= 180f)
                {
                    yaw = Mathf.Min(yaw, _maxYaw);
                }
                else
                {
                    yaw = Mathf.Max(yaw - 360f, -_maxYaw);
                }

                // Rotates the path camera's forward about the world up axis by the clamped yaw,
                // expressed as a point one unit ahead of this object.
                Vector3 lookAt = transform.position + Quaternion.Euler(0, yaw, 0) * _pathCameraTransform.forward;

                Vector3 currentLookAt = transform.position + transform.forward;
                // Lerps between look points rather than rotations; at the default speed of 1 and a
                // 0.02 s frame, each step covers 2% of the gap.
                Vector3 interpolatedLookAt = Vector3.Lerp(currentLookAt, lookAt, Time.deltaTime * _rotationSpeed);
                transform.LookAt(interpolatedLookAt);
            }
            else
            {
                _idling = false;
            }
        }

        void Update()
        {
            if (!_idling)
            {
                //Align the aiming of the spectator camera with the main camera
                Vector3 desiredLookAt = transform.position + _pathCameraTransform.forward;
                Vector3 currentLookAt = transform.position + transform.forward;

                // Skips LookAt once the aim is close enough to the path camera's.
                if (!currentLookAt.NearlyEqual(desiredLookAt))
                {
                    Vector3 interpolatedLookAt = Vector3.Lerp(currentLookAt, desiredLookAt, Time.deltaTime * _rotationSpeed);

                    transform.LookAt(interpolatedLookAt);
                }
            }
        }
    }
}

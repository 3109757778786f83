using Cameras;
using UnityEngine;
using Utilities;

namespace AssemblyCSharp
{
    /// <summary>
    /// Class for sampling an animation (field _clip) on a transform (field _transform) as a Camera path. Speed can be set in inspector.
    /// Not having a speed can cause jitter, as we want to make every frame have a change in position unless we're co-incidentally perfectly perfectly
    /// in line with the waypoint
    /// </summary>
    public class AnimatorPathWrapperBehaviour : AbstractCameraPathBehaviour
    {
        [SerializeField]
        private AnimationClip _clip;

        [SerializeField]
        private Transform _transform;

        [SerializeField]
        private float _speed;

        public override void RefreshPath() {}

        public override void GetPositionRotationAndSpeed(out Vector3 position, out Quaternion rotation, out float speed, out float portionCompleted,
            float samplingValue = -1f)
        {
            // -1 is the marker for "use the live sampler value".
            if (samplingValue == -1)
            {
                samplingValue = _sampler.GetSamplingValue();
            }

            // The sampling value is scaled to clip time, for example 0.5 on a 4 second clip
            // samples 2 seconds.
            float timeSampled = _clip.length*samplingValue;
            // Sampling moves _transform itself, so the pose read back below is the animated pose.
            _clip.SampleAnimation(_transform.gameObject, timeSampled);

            position = _transform.position;
            rotation = _transform.rotation;
            speed = _speed;
            // The raw sampling value serves as progress, so a value of 1 or more reports the path
            // end.
            portionCompleted = samplingValue;
        }
    }
}

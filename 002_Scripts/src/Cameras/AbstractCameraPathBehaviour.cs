using System.Linq;
using UnityEngine;
using Utilities;

namespace Cameras
{
    /// <summary>
    /// Abstract behaviour that other things derive from that have methods for providing position, rotation and speed to get from a→b.
    /// 
    /// Additionally has a behaviour that can wrap a sampler field for calculating path lengths etc.
    /// </summary>
    public abstract class AbstractCameraPathBehaviour : MonoBehaviour, ICameraPath
    {
        /// <summary>
        /// Supplies the 0..1 sampling value for the path, and Activate is forwarded to it.
        /// </summary>
        [SerializeField]
        protected AbstractSamplingValueEvaluatorBehaviour _sampler;

        [SerializeField]
        private bool _snapToBeginning;

        /// <summary>
        /// A samplingValue of -1 means "read the current value from _sampler"; any other value
        /// samples that exact point.
        /// </summary>
        public abstract void GetPositionRotationAndSpeed(out Vector3 position, out Quaternion rotation, out float speed, out float portionCompleted,
            float samplingValue = -1f);

        public bool SnapToBeginning()
        {
            return _snapToBeginning;
        }

        public abstract void RefreshPath();

        /// <summary>
        /// Overrides that do not call base leave the sampler inactive.
        /// </summary>
        public virtual void Activate()
        {
            _sampler.Activate();
        }
    }
}

/*
 * Measures how far the target has moved over roughly the last _timeSpan seconds. A ring buffer
 * stores a position every _frameDuration. After each sample, the distance between the newest entry
 * and the oldest one, which the next write will replace, is published through
 * DisplacementSinceLastTimeSpan and copied to _displacement.
 */
using UnityEngine;

namespace Utilities
{
    public class DisplacementSinceLastTimeSpanBehaviour : MonoBehaviour
    {
        public float DisplacementSinceLastTimeSpan
        {
            get;
            private set;
        }

        [SerializeField]
        [Attributes.Require]
        Transform _target;

        [Attributes.Require]
        [SerializeField]
        float _timeSpan;

        [SerializeField]
        [Attributes.Require]
        float _frameDuration;

        float _elapsedTime;
        int _currentFrameIndex;
        Vector3[] _positionFrames;

        public float _displacement;

        void Awake()
        {
            // _frameDuration must be positive. Example: _timeSpan 1 and _frameDuration 0.3 give
            // ceil(3.33) = 4 slots.
            int numFramesToStore = Mathf.CeilToInt(_timeSpan / _frameDuration);

            _positionFrames = new Vector3[numFramesToStore];
        }

        public void ResetPositionFrames()
        {
            if (_positionFrames != null)
            {
                for (int i = 0; i < _positionFrames.Length; i++)
                {
                    // Filling every slot with the current position keeps the displacement at 0
                    // until real samples replace them.
                    _positionFrames[i] = _target.position;
                }
            }
        }

        void Start()
        {
            ResetPositionFrames();
        }

        void Update()
        {
            _elapsedTime += Time.deltaTime;

            if (_elapsedTime >= _frameDuration)
            {
                // Subtracting instead of zeroing carries leftover time into the next sample; at
                // most one sample is taken per Update.
                _elapsedTime -= _frameDuration;
                _currentFrameIndex++;

                if (_currentFrameIndex == _positionFrames.Length)
                {
                    _currentFrameIndex = 0;
                }

                _positionFrames[_currentFrameIndex] = _target.position;

                // The slot after the newest one holds the oldest sample. Example: with 4 slots and
                // the newest at 3, the index wraps to 0.
                int index = _currentFrameIndex + 1;
                if (index >= _positionFrames.Length)
                {
                    index = 0;
                }

                DisplacementSinceLastTimeSpan = (_positionFrames[_currentFrameIndex] - _positionFrames[index]).magnitude;
                _displacement = DisplacementSinceLastTimeSpan;
            }
        }
    }
}

/*
 * Cycles a text label through a fixed list of dot strings. Each time the summed frame time reaches
 * the configured interval it moves to the next frame, and it wraps back to the first after the
 * last.
 */
using Attributes;
using UnityEngine;
using UnityEngine.UI;

namespace AudioUpdater
{
    public class AnimateLabelOverTimeBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private Text _label;

        [SerializeField]
        private float _progressionInterval = 0.75f;

        private string[] _animationFrames = {".", ". . .", ". . . . .", ". . . . . . ."};

        private int _frameIndex;
        private float _elapsedTime;

        private void Awake()
        {
            SetLabelToCurrentFrame();
        }

        private void Update()
        {
            _elapsedTime += Time.deltaTime;

            if (_elapsedTime >= _progressionInterval)
            {
                // Resetting to zero drops any overshoot. With 0.75 s and 0.8 s summed, the next
                // frame still waits a full 0.75 s.
                _elapsedTime = 0;
                _frameIndex++;

                if (_frameIndex >= _animationFrames.Length)
                {
                    _frameIndex = 0;
                }

                SetLabelToCurrentFrame();
            }
        }

        private void SetLabelToCurrentFrame()
        {
            _label.text = _animationFrames[_frameIndex];
        }
    }
}

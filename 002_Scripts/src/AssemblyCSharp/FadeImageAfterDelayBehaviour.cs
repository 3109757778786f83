/*
 * Waits a serialized delay after Start, then fades the attached Text from fully opaque to fully
 * transparent over a serialized duration, and finally raises the monitor's report so listeners
 * know the fade has ended. Awake caches the Text before Start launches the coroutine, so SetAlpha
 * has it on every frame of the fade.
 */
using System.Collections;
using System.Diagnostics;
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    [RequireComponent(typeof (Text))]
    public class FadeImageAfterDelayBehaviour : AbstractMonitorBehaviour
    {
        [SerializeField]
        private float _delayTime;
        [SerializeField]
        private float _fadeTime;
        private Text _image;

        [SerializeField]
        private bool _resetTimeScale;

        private void Awake()
        {
            _image = GetComponent<Text>();
        }

        [Conditional("UNITY_EDITOR")]
        private void ScaleTime(float s)
        {
            Time.timeScale = s;
        }

        private void Start()
        {
            StartCoroutine(FadeImageAfterDelay());   
        }

        private IEnumerator FadeImageAfterDelay()
        {
            yield return new WaitForSeconds(_delayTime);

            var timer = 0.0f;
            // With a fade time of 2 and 0.5 s frames, alpha steps 1, 0.75, 0.5, 0.25; a fade time
            // of zero or less skips the loop entirely.
            while (timer < _fadeTime)
            {
                SetAlpha(timer / _fadeTime);
                timer += Time.deltaTime;
                yield return null;
            }

            // The loop exits before progress reaches 1, so full transparency is set explicitly
            // here.
            SetAlpha(1);

            if (_resetTimeScale)
            {
            }

            OnReported(System.EventArgs.Empty);
        }

        private void SetAlpha(float f)
        {
            var color = _image.color;
            // f is fade progress from 0 to 1, so alpha runs the other way.
            color.a = 1 - f;
            _image.color = color;
        }
    }
}

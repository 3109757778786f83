/*
 * Moves this object along its up axis at a constant speed once a start delay has passed, and keeps
 * it moving for as long as the coroutine runs.
 */
using System.Collections;
using UnityEngine;

namespace AssemblyCSharp
{
    public class TextCrawlBehaviour : MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private float _textSpeed;
        [UnityEngine.SerializeField]
        private float _startDelay;

        private void Start()
        {
            StartCoroutine(CrawlText());
        }

        private IEnumerator CrawlText()
        {
            yield return new WaitForSeconds(_startDelay);
            while(true)
            {
                Vector3 position = transform.localPosition;
                // Multiplying by deltaTime makes _textSpeed a distance per second instead of per
                // frame.
                position += transform.up * Time.deltaTime * _textSpeed;
                transform.localPosition = position;
                // Yielding null resumes on the next frame, so the loop steps once per frame and
                // never ends by itself.
                yield return null;
            }
        }

        void OnDestroy()
        {
            StopCoroutine(CrawlText());
        }
    }
}

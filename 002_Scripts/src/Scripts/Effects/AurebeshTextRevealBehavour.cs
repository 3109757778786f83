/*
 * Reveals a string over time in a Text component, with a rich-text font and size tag applied to
 * the newest characters. SetText stores the string and starts the coroutine only while the
 * component is active and enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Scripts.Effects
{
    public class AurebeshTextRevealBehavour : MonoBehaviour
    {
        [SerializeField]
        Text text;

        string _currentText = null;

		Vector3 _startPos;

        public void SetText(string newText)
        {
            _currentText = newText;
            if (isActiveAndEnabled)
            {
                StartCoroutine("ScrambleText");
            }

        }

        IEnumerator ScrambleText()
        {

            int textCount = 0;

            string s = string.Empty;
            int insertPoint = 0;

            while (textCount < _currentText.Length)
            {
                s = _currentText.Substring(0, textCount) + "<";
                s = s.Insert(insertPoint, @"<font=""AUREBESH2 SDF""><size=18>");

                // For step k of 4 or more, the tag starts at k minus 4, so the last four shown
                // characters use the tagged style. At 10 characters shown, characters 6 to 9 are
                // tagged.
                if (textCount >= 3)
                {
                    insertPoint = textCount - 3;
                }

                text.text = s;

                textCount++;

                yield return new WaitForSeconds(0.075f);
            }

            while (insertPoint < _currentText.Length - 1)
            {
                insertPoint++;
                s = _currentText + "<";
                s = s.Insert(insertPoint, @"<font=""AUREBESH2 SDF""><size=18>");
                text.text = s;
                yield return new WaitForSeconds(0.075f);
            }

            yield return new WaitForSeconds(0.075f);
        }

    }
}

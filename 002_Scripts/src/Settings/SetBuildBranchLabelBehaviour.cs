/*
 * At Start, reads a text file from StreamingAssets and inserts its contents into the label's
 * current text, which serves as the format string. If the file is empty, the label is cleared.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Settings {
    public class SetBuildBranchLabelBehaviour : MonoBehaviour {
        [Attributes.Require]
        [SerializeField]
        private Text _label;
        [Attributes.Require]
        [SerializeField]
        private string _fileName;

        private void Start() {
            StartCoroutine(Example());
        }

        IEnumerator Example() {
            var filePath = Path.Combine(Application.streamingAssetsPath, _fileName);
            string result = null;
            // A path with a scheme cannot be read with File, so it is fetched through WWW instead,
            // and the coroutine waits for it to finish.
            if (filePath.Contains("://"))
            {
                var www = new WWW(filePath);
                yield return www;
                result = www.text;
            }
            else
                result = System.IO.File.ReadAllText(filePath);

            if (!string.IsNullOrEmpty(result))
            {
                
                Debug.Log("SetBuildBranchLabelBehaviour + Setting label with build branch: " + result);
                // The label's text must hold a {0} placeholder, such as "Branch: {0}"; other
                // braces in it make string.Format throw.
                _label.text = string.Format(_label.text, result);
            }
            else
            {
                _label.text = string.Empty;
            }
        }
    }
}

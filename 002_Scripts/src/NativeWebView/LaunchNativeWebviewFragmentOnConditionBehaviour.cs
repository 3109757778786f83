/*
 * Opens a native web view fragment, with a local file and a URL, whenever any of the serialized
 * conditions is met. Awake hooks every condition's Met event to the same handler, so each
 * condition that is met causes its own launch; OnDestroy unhooks them.
 */
using UnityEngine;
using ConditionsV2;

namespace NativeWebView
{
    public class LaunchNativeWebviewFragmentOnConditionBehaviour: MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        private NativeWebViewBridgeBehaviour _nativeBridge;

        [SerializeField]
        [Attributes.Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        [SerializeField]
        private string _url;

        [SerializeField]
        private string _localFileName;

        private void Awake()
        {
            for (int i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            _nativeBridge.LaunchWebViewFragment(Application.streamingAssetsPath, _localFileName, _url);
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _conditions.Length; i++)
            {
                // Unity's null comparison also skips conditions whose objects were already
                // destroyed.
                if(_conditions[i] != null)
                {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}

/*
 * A module view with a single setter that shows a given message in its assigned UI text.
 */
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class UseGestureModuleBehaviour
              : AbstractModuleBehaviour<UseGestureModuleBehaviour>
    {
        [SerializeField]
        Text _messageText;

        public void SetMessageText(string message)
        {
            // _messageText must be assigned in the inspector before this is called.
            _messageText.text = message;
        }
    }
}

/*
 * At start, sets the named blackboard bool to true only when the assigned main menu item reports
 * itself unlocked; otherwise the value is left unchanged.
 */
using Settings;
using UnityEngine;

namespace ForceAwarenessFTUE
{
    public class SetUnlockBoolOnBlackboardBehaviour : MonoBehaviour
    {
        [SerializeField][Attributes.Require] NodeCanvas.Framework.Blackboard _blackboard;
        [SerializeField][Attributes.Require] string _blackBoardValueName;
        [SerializeField] [Attributes.Require] MainMenuItemBehaviour _mainMenuItem;

        void Start()
        {
            if(_mainMenuItem.IsUnlocked)
            {
                _blackboard.SetValue(_blackBoardValueName, true);
            }
        }
    }
}

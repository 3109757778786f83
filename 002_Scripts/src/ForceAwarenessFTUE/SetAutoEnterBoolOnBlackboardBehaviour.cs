/*
 * Sets the named blackboard bool to true at start when stored tutorial progress shows that the
 * inspector-chosen tutorial flag is set.
 */
using Settings;
using UnityEngine;

namespace ForceAwarenessFTUE
{
    public class SetAutoEnterBoolOnBlackboardBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField] NodeCanvas.Framework.Blackboard _blackboard;
        [Attributes.Require]
        [SerializeField] string _blackBoardValueName;
        [SerializeField] [Attributes.Require] MainMenuItemBehaviour _mainMenuItem;
        public TutorialProgressMask _tutorial;
        /// <summary>
        /// A separate storage instance is created for each behaviour when the field initializes.
        /// </summary>
        Settings.TutorialProgressStorage _tutorialProgress = new Settings.TutorialProgressStorage();
        

        /// <summary>
        /// Only ever writes true. When the tutorial is not marked done, the blackboard value keeps
        /// whatever it already held.
        /// </summary>
        void Start()
        {
            if (CheckTutorialProgress())
            {
                _blackboard.SetValue(_blackBoardValueName, true);
            }
        }

        bool CheckTutorialProgress()
        {
            bool tutorialSeen = _tutorialProgress.IsSet(_tutorial);
            Debug.Log("Tutorial " + _tutorial + " is done: " + tutorialSeen);
            return tutorialSeen;
        }

    }
}

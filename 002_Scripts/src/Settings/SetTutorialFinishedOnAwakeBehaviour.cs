/*
 * Marks the chosen tutorial as finished in tutorial progress storage as soon as this object
 * awakes, so merely loading the object records completion.
 */
using Scripts.Settings.Persistence;
using UnityEngine;
using UnityEngine.UI;

namespace Settings {
    public class SetTutorialFinishedOnAwakeBehaviour : MonoBehaviour {
        [SerializeField] private TutorialProgressMask _tutorial;

        private TutorialProgressStorage _progress = new TutorialProgressStorage();

        private void Awake()
        {
            _progress.Set(_tutorial, true);
            Debug.Log("SetTutorialFinishedOnAwakeBehaviour + Finished Tutorial: " + _tutorial); 
        }
    }
}

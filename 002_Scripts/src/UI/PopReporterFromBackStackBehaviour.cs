/*
 * Pops the top action from the AndroidBackStackBehaviour singleton whenever PopAction is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI {
    public class PopReporterFromBackStackBehaviour : MonoBehaviour
    {
        public void PopAction() {
            SingletonBehaviour<AndroidBackStackBehaviour>.Instance.PopAction();
        }
    }
}

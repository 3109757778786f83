using Attributes;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Behaviour that sends the app to the home screen when back is pressed.
    /// </summary>
    public class ExitAppOnBackButtonPressedBehaviour : MonoBehaviour
    {

        /// <summary>
        /// The back stack whose default action sends the app to the home screen.
        /// </summary>
        [Require]
        [SerializeField]
        private AndroidBackStackBehaviour _backStack;

        private void Start()
        {
            // Replaces the back stack's default action, so back with nothing else queued sends the
            // app home.
            _backStack.SetDefaultActionListener(HandleBackPressed);
        }

        private void HandleBackPressed()
        {
            SendHomeIntent();
        }

        private static void SendHomeIntent()
        {
            Debug.Log("ExitAppOnBackButtonPressedBehaviour + Sending home intent");

            // Each Java handle is disposed at the end of its using block to release the JNI
            // references.
            using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activityObject = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.MAIN"))
            {
                // A MAIN intent with category HOME starts the launcher, so the app moves to the
                // background instead of quitting.
                intentObject.Call<AndroidJavaObject>("addCategory", "android.intent.category.HOME");
                activityObject.Call("startActivity", intentObject);
            }
        }
    }
}

/*
 * Opens the given store address on iOS through Unity's URL opener.
 */
using UnityEngine;

namespace RateMeDialog
{
    public class AppleAppStoreLauncher : IStoreLauncher
    {
        public void LaunchStore(string url)
        {
            Application.OpenURL(url);
        }
    }
}

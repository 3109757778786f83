/*
 * Developer controls that reset or fully unlock the tutorial, main-menu and FTUE progress stores,
 * and that log all their flags when W is pressed.
 */
using UnityEngine;
using Scripts.Connection;
using Sytavan;

namespace Settings
{
    public class DevOptionScript : MonoBehaviour
    {

        /// <summary>
        /// Each store is created by this component rather than passed in.
        /// </summary>
        private TutorialProgressStorage _tutProgress = new TutorialProgressStorage();
        private MainMenuStatusStorageAdapter _menuProgress = new MainMenuStatusStorageAdapter();
        private FTUEProgressStorage _ftueProgress = new FTUEProgressStorage();

        public void ResetProgress()
        {
            _tutProgress.ResetToDefault();
            _menuProgress.ResetToDefault();
            _ftueProgress.ResetToDefault();
        }

        public void UnlockAll()
        {
            _tutProgress.SetAll();
            _menuProgress.UnlockEverything();
            _ftueProgress.SetAll();
        }

        void Update()
        {
            // GetKeyDown is true only in the frame the key goes down, so holding W logs once.
            if(Input.GetKeyDown(KeyCode.W))
            {
                // Casting the stored integers to their mask enums makes the log print them as enum
                // values rather than bare numbers.
                Debug.Log("TutorialFlags = " + ((TutorialProgressMask)_tutProgress.IntValue));
                Debug.Log("MainMenu Unlock Flags = " + ((MainMenuItemMask)_menuProgress.UnlockIntValue));
                Debug.Log("MainMenu Reveal Flags = " + ((MainMenuItemMask)_menuProgress.RevealIntValue));
                Debug.Log("FTUE Flags = " + ((FTUEProgressMask)_ftueProgress.IntValue));
            }
        }
    }
}

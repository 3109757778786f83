/*
 * Action that marks the chosen main-menu item as unlocked through a MainMenuStatusStorageAdapter
 * and ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Settings;
using UnityEngine;



namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks/Settings")]
    public class UnlockMainMenuItemTask : ActionTask
    {
        [RequiredField]
        public MainMenuItemMask _menuItem;

        /// <summary>
        /// One adapter is created for each task instance when the task is constructed.
        /// </summary>
        MainMenuStatusStorageAdapter _unlock = new MainMenuStatusStorageAdapter();

        protected override void OnExecute()
        {
            base.OnExecute();

            Debug.Log("Unlocked menu entry " + _menuItem);
            _unlock.SetUnlocked(_menuItem, true);
            EndAction(true);
        }
    }
}

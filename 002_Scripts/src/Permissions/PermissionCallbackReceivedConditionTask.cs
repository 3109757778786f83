/*
 * NodeCanvas condition that passes only when the permission requester raises a callback matching
 * both ExpectedState and ExpectedDontAskAgainState. It subscribes in OnInit, so
 * PermissionRequester must hold a value by then. OnCheck always returns false, so
 * YieldReturn(true) in the handler is the only way the condition passes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace Permissions
{
    [Category("Sytavan/Permissions")]
    public class PermissionCallbackReceivedConditionTask : ConditionTask
    {
        public BBParameter<AndroidPermissionRequesterBehaviour> PermissionRequester;
        public bool ExpectedState;
        public bool ExpectedDontAskAgainState;

        protected override string OnInit()
        {
            PermissionRequester.value.PermissionCallbackReceived += PermissionRequesterOnPermissionCallbackReceived;

            return base.OnInit();
        }

        private void PermissionRequesterOnPermissionCallbackReceived(object sender, PermissionCallbackEventArgs permissionCallbackEventArgs)
        {
            // Both flags must match. Example: expecting false and true passes only for a denial
            // that had never-ask-again set.
            if (ExpectedState == permissionCallbackEventArgs.PermissionStatus && 
                ExpectedDontAskAgainState == permissionCallbackEventArgs.DontAskAgainChecked)
            {
               YieldReturn(true);
            }
        }

        protected override bool OnCheck()
        {
            return false;
        }
    }
}

/*
 * Immutable result of a permission request. It holds an overall granted flag, whether any denial
 * had don't-ask-again set, and the denied permissions.
 */
using System;

namespace Permissions
{
    public class PermissionCallbackEventArgs : EventArgs
    {
        private readonly AndroidPermissions[] _deniedPermissions;
        private readonly bool _permissionStatus;
        private readonly bool _dontAskAgainChecked;

        /// <summary>
        /// deniedPermissions defaults to null, so DeniedPermissions can be null instead of an empty
        /// array when a caller omits it.
        /// </summary>
        public PermissionCallbackEventArgs(bool permissionStatus, bool dontAskAgain, AndroidPermissions[] deniedPermissions = null)
        {
            _permissionStatus = permissionStatus;
            _dontAskAgainChecked = dontAskAgain;
            _deniedPermissions = deniedPermissions;
        }

        public AndroidPermissions[] DeniedPermissions
        {
            get
            {
                return _deniedPermissions;
            }
        }

        public bool PermissionStatus
        {
            get
            {
                return _permissionStatus;
            }
        }

        public bool DontAskAgainChecked
        {
            get
            {
                return _dontAskAgainChecked;
            }
        }
    }
}

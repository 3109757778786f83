/*
 * Calls StartEnforcing on the assigned system mode enforcer once, in Start, with no condition or
 * connection check.
 */
using Attributes;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StartEnforcingSystemModeOnStartBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private ForceBandSystemModeEnforcerBehaviour _systemModeEnforcer;

        private void Start() {
            _systemModeEnforcer.StartEnforcing();
        }
    }
}

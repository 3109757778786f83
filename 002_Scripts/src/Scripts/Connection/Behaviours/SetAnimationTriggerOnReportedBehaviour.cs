/*
 * Fires the named Animator trigger each time the assigned monitor raises Reported. The handler is
 * attached in Start, so reports raised before this object's Start are not seen. It is detached in
 * OnDestroy.
 */
using UnityEngine;

#pragma warning disable 649
namespace Scripts.Connection.Behaviours {
    public class SetAnimationTriggerOnReportedBehaviour : MonoBehaviour {
        [SerializeField]
        private ModulePresentationV2.AbstractMonitorBehaviour _reporter;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private string _triggerName;

        private void Start () {
            _reporter.Reported += Reporter_Reported;
        }

        private void Reporter_Reported(object sender, System.EventArgs e) {
            _animator.SetTrigger(_triggerName);
        }

        private void OnDestroy() {
            _reporter.Reported -= Reporter_Reported;
        }
    }
}

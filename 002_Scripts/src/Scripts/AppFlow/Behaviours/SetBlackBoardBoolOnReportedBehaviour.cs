/*
 * Sets the named blackboard boolean to true when the assigned monitor reports; nothing here sets
 * it back, so repeated reports leave it true.
 */
using System;
using ModulePresentationV2;
using NodeCanvas.Framework;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours
{
    public class SetBlackBoardBoolOnReportedBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Blackboard _blackBoard;

        [SerializeField]
        private string _blackBoardBooleanName;

        [SerializeField]
        private AbstractMonitorBehaviour _reporter;

        private void Start()
        {
            _reporter.Reported += Reporter_Reported;
        }

        private void Reporter_Reported(object sender, EventArgs e)
        {
            _blackBoard.SetValue(_blackBoardBooleanName, true);
        }
    }
}

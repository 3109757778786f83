/*
 * When the multi-condition processor passes, chooses the expected robot connection state from
 * three passive conditions and applies it to the robot tracker singleton. The first match wins:
 * _mockConnectionCondition alone gives Connected; otherwise _forceBandConnectionCondition and
 * _bleConnectionEnabledCondition together give Connected; any other case gives Disconnected.
 */
using System;
using Scripts.DataStructures;
using ModulePresentationV2;
using UnityEngine;
using AppFlow.Behaviours;
using AppFlow;

namespace Scripts.AppFlow.Behaviours
{
    public class SetRobotConnectionOnBLESupportConditionsBehaviour : MonoBehaviour
    {
        [SerializeField]
        private RobotConnectionPassiveConditionBehaviour _mockConnectionCondition;

        [SerializeField]
        private RobotConnectionPassiveConditionBehaviour _forceBandConnectionCondition;

        [SerializeField]
        private RobotConnectionPassiveConditionBehaviour _bleConnectionEnabledCondition;

        [SerializeField]
        private MultiConditionProcessor _processor;

        [SerializeField]
        private AbstractRobotConnectionBehaviour _forceBandConnector;

        [SerializeField]
        private AbstractRobotConnectionBehaviour _mockBallConnector;

        private void Awake()
        {
            _processor.Passed += _processor_Passed;
        }

        private void _processor_Passed(object sender, EventArgs e)
        {
            Debug.Log("SetRobotConnectionOnBLESupportConditionsBehaviour processor passed.");
            // Checked first, so when it is met the other two are never read; for example, mock met
            // with BLE not enabled still gives Connected.
            if(_mockConnectionCondition.IsMet)
            {
                SingletonBehaviour<ExpectedRobotConnectionStateTrackerBehaviour>.Instance.SetExpectedConnectionState(ExpectedConnectionState.Connected);
            }
            else if(_forceBandConnectionCondition.IsMet && _bleConnectionEnabledCondition.IsMet)
            {
                Debug.Log("SetRobotConnectionOnBLESupportConditionsBehaviour setting ForceBand connection state: " + ExpectedConnectionState.Connected.ToString());
                SingletonBehaviour<ExpectedRobotConnectionStateTrackerBehaviour>.Instance.SetExpectedConnectionState(ExpectedConnectionState.Connected);
            }
            else
            {
                Debug.Log("SetRobotConnectionOnBLESupportConditionsBehaviour setting disconnect state!");
                // Also reached when only one of the two is met, for example
                // _forceBandConnectionCondition met but _bleConnectionEnabledCondition not met.
                SingletonBehaviour<ExpectedRobotConnectionStateTrackerBehaviour>.Instance.SetExpectedConnectionState(ExpectedConnectionState.Disconnected);
            }
        }

        private void OnDestroy()
        {
            if(null != _processor)
            {
                _processor.Passed -= _processor_Passed;
            }
        }
    }
}

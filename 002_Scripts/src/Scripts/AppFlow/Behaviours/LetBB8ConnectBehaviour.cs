/*
 * Waits for a start condition and then, after a three-second delay, asks the assigned robot
 * connection to connect.
 */
using System.Collections.Generic;
using ConditionsV2;
using UnityEngine;
using Scripts.AppFlow.Behaviours;

namespace Scripts.AppFlow.Behaviours
{
    public class LetBB8ConnectBehaviour : MonoBehaviour
    {
        [SerializeField]
        private AbstractRobotConnectionBehaviour _robotConnection;

        [SerializeField]
        private AbstractActiveConditionBehaviour _startConnectCondition;

        private void Start()
        {
            _startConnectCondition.Met += StartConnectCondition_Met;
        }

        private void StartConnectCondition_Met(object sender, ConditionMetEventArgs e)
        {
            // Started by its string name, so renaming ConnectToRobot breaks this call without a
            // compile error; every Met event starts a separate delayed connect.
            StartCoroutine("ConnectToRobot");
        }

        System.Collections.IEnumerator ConnectToRobot()
        {
            // WaitForSeconds uses scaled time, so a lower Time.timeScale stretches the delay.
            yield return new WaitForSeconds(3f);
            _robotConnection.Connect();
        }
    }
}

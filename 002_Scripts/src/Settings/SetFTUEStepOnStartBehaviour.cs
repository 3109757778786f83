/*
 * On Start, passes an inspector-set completed flag to a SetFTUEProgressBehaviour, which stores it
 * for that component's step.
 */
using Attributes;
using UnityEngine;

namespace Settings
{
    public class SetFTUEStepOnStartBehaviour : MonoBehaviour
    {
        [Require, SerializeField] SetFTUEProgressBehaviour _ftueProgressSetter;
        [SerializeField] bool _isCompleted;

        void Start()
        {
            _ftueProgressSetter.SetFTUEStep(_isCompleted);
        }
    }
}

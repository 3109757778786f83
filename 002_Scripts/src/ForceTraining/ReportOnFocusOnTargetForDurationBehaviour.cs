/*
 * Sums the time during which the camera's forward ray hits anything on the target's layer, and
 * reports once that total passes _focusDuration. Frames without a hit leave the total unchanged,
 * so separate glances add together. Past the threshold, every further hitting frame reports again
 * until ResetAccumulatedDuration sets the total back to zero.
 */
using ModulePresentationV2;
using System;
using UnityEngine;
using Attributes;

namespace ForceTraining
{
    public class ReportOnFocusOnTargetForDurationBehaviour : AbstractMonitorBehaviour
    {

        [SerializeField, Require] private Camera _forceCamera;
        [Require, SerializeField] private GameObject _target;
        [Require, SerializeField] private float _focusDuration;
        private float _accumulatedDuration;


        private int _layerNumber;
        private int _layerMask;
        private RaycastHit _hit;

        private void Start()
        {
            _layerNumber = _target.layer;
            // The mask has only the target's layer bit set, so any object on that layer counts as
            // a hit, not just _target.
            _layerMask = 1 << _layerNumber;
        }

        public void ResetAccumulatedDuration()
        {
            _accumulatedDuration = 0;
        }

        private void Update()
        {
            if (Physics.Raycast(_forceCamera.transform.position, _forceCamera.transform.forward, out _hit, Mathf.Infinity, _layerMask))
            {
                _accumulatedDuration += Time.deltaTime;
                if (_accumulatedDuration > _focusDuration)
                {
                    this.OnReported(EventArgs.Empty);
                }

            }

        }
    }
}

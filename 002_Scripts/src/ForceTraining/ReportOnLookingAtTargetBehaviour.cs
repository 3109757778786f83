/*
 * Reports once, on the first frame in which the camera's forward ray hits anything on the target's
 * layer.
 */
using ModulePresentationV2;
using System;
using UnityEngine;
using Attributes;

namespace ForceTraining
{
    public class ReportOnLookingAtTargetBehaviour : AbstractMonitorBehaviour
    {

        [Require, SerializeField]  private Camera _forceCamera;
        [Require, SerializeField] private GameObject _target;

        private int _layerNumber;
        private int _layerMask;
        private bool _hasHit;
        private RaycastHit _hit;

        private void Start()
        {
            _layerNumber = _target.layer;
            // Only the target's layer bit is set, so any object sharing that layer triggers the
            // report.
            _layerMask = 1 << _layerNumber;
        }
    

        private void Update()
        {
            // Nothing in this class clears _hasHit, so after the first hit no further raycasts run
            // for the component's lifetime.
            if(!_hasHit)
            {
                if (Physics.Raycast(_forceCamera.transform.position, _forceCamera.transform.forward, out _hit, Mathf.Infinity, _layerMask))
                {
                    _hasHit = true;
                    this.OnReported(EventArgs.Empty);
                   
                }
            }

        }
    }
}

/*
 * Each frame, logs the name of whatever on the target's layer is hit by a ray cast from this
 * object's position along the camera's forward direction.
 */
using ModulePresentationV2;
using Attributes;
using UnityEngine;
namespace Scripts.ForceTraining
{
    public class CameraRayCastDetectorBehaviour : MonoBehaviour
    {
        RaycastHit _hit;

        [Require, SerializeField] private Camera _camera;
        [Require, SerializeField] private GameObject _target;

        private int _layerNumber; 
        private int _layerMask; 

        private void Start()
        {
            _layerNumber = _target.layer;
            // The mask has only the target's layer bit, so any object on that layer is logged.
            _layerMask = 1 << _layerNumber;

            Debug.Log("layer number:"+_layerNumber);
        }

        private void Update()
        {

            // The ray starts at this object's transform rather than the camera's, so the origin
            // and the direction can come from different objects.
            if (Physics.Raycast(this.transform.position, _camera.transform.forward, out _hit, Mathf.Infinity, _layerMask))
            {
                Debug.Log("TARGET HIT: " + _hit.transform.name);
            }

        }
    }
}

/*
 * Writes the camera's Euler angles into the text field every frame.
 */
using Attributes;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.ForceTraining
{
    public class CameraRotationReporterBehaviour : MonoBehaviour
    {
        [SerializeField, Require] Camera _camera;
        [SerializeField, Require] Text _textField;
        private void Update()
        {
            // Each angle is shown with two decimals and padded to a width of 7, so 45 appears as "
            // 45.00".
            string rotationString = string.Format("x: {0,7:N2} y: {1,7:N2} z: {2,7:N2}", _camera.transform.rotation.eulerAngles.x, _camera.transform.rotation.eulerAngles.y, _camera.transform.rotation.eulerAngles.z );
            _textField.text = rotationString;
        }
    }
}

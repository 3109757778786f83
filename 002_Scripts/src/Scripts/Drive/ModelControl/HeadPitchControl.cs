/*
 * Tilts this object forward in proportion to the rigidbody's speed: 30 degrees per 5 units, capped
 * at 30, so a speed of 2.5 gives 15. The tilt is eased in each frame.
 */
using UnityEngine;

namespace Scripts.Drive.ModelControl
{
    public class HeadPitchControl : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody _rigidbody;
        
        

        private void Update()
        {
            var pitch = Mathf.Clamp(_rigidbody.velocity.magnitude/5 * 30, 0, 30);
            var rot = Quaternion.Euler(new Vector3(pitch,0,0));
            transform.localRotation = Quaternion.Lerp(transform.localRotation, rot, Time.deltaTime * 3);
        }
    }
}

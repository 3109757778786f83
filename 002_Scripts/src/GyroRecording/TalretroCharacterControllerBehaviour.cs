/*
 * Moves the object with configurable keys, blending between walk and run speed, and then pins its
 * height each frame. Holding the run key raises _runAmount over one second, releasing it lowers
 * _runAmount again, and speed is interpolated by that amount. After moving, PlaceOnGround sets y
 * to _characterHeight, plus the height of the ground below when _usePhysics is on.
 */
namespace GyroRecording
{
	using UnityEngine;

    public class TalretroCharacterControllerBehaviour : MonoBehaviour {
        #region Inspector Fields
        [SerializeField]
		private float _characterHeight = 0;

        [SerializeField]
        private float _walkSpeed = 0;
        [SerializeField]
        private float _strafeModifier = 0.3f;
        [SerializeField]
        private float _runSpeed = 0;
		[SerializeField]
        private KeyCode _walkForwardKey;
        [SerializeField]
        private KeyCode _walkBackwardKey;
        [SerializeField]
        private KeyCode _strafeLeftKey;
        [SerializeField]
        private KeyCode _strafeRightKey;
        [SerializeField]
        private KeyCode _runModifier;
        [SerializeField]
        private Space _space = Space.World;
        [SerializeField]
        private bool _usePhysics = false;
        #endregion

        #region Private Accessors
        /// <summary>
        /// Run blend clamped to 0 to 1. It changes by Time.deltaTime each frame, so a full ramp up
        /// or down takes one second.
        /// </summary>
        public float _runAmount;
        #endregion

        #region Unity Methods
        private void Update () {
            if (Input.GetKey(_runModifier))
                _runAmount += Time.deltaTime;
            else
                _runAmount -= Time.deltaTime;
            
            _runAmount = Mathf.Clamp01(_runAmount);
            
            // With walk 2, run 6 and _runAmount 0.5, the speed is 4.
            float speed = Mathf.Lerp(_walkSpeed, _runSpeed, _runAmount);
            
            if (Input.GetKey(_walkForwardKey))
                transform.Translate(Vector3.forward * Time.deltaTime * speed, _space);
            
            // speed is reduced in place, so the scaling stacks across backward and strafe keys
            // held in the same frame. With a modifier of 0.3, backward plus left moves left at
            // 0.09 of the base speed. Forward is checked first and always uses the unscaled speed.
            if (Input.GetKey(_walkBackwardKey))
            {
                speed *= _strafeModifier;

                transform.Translate(-Vector3.forward * Time.deltaTime * speed, _space);
            }
            
            
            if (Input.GetKey(_strafeLeftKey))
            {
                speed *= _strafeModifier;
                transform.Translate(-Vector3.right * Time.deltaTime * speed, _space);
            }
            
            if (Input.GetKey(_strafeRightKey))
            {
                speed *= _strafeModifier;
                transform.Translate(Vector3.right * Time.deltaTime * speed, _space);
            }

            PlaceOnGround();
        }
        #endregion

        #region Private Methods
        private void PlaceOnGround()
        {
            Vector3 position = transform.position;
            position.y = _characterHeight;
			if (_usePhysics)
			{
				position.y += GetGroundPoint();
			}
            transform.position = position;
        }

        /// <summary>
        /// Casts from the current position straight down. If nothing is hit, the ground is taken as
        /// 0.
        /// </summary>
        private float GetGroundPoint()
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down, out hit))
            {
                return hit.point.y;
            }
            return 0;
		}
		#endregion

	}
}

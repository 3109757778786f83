/*
 * Turns the object to face a camera every frame, keeping its starting rotation as an offset. The
 * camera comes from the inspector or the BillboardCamera setter, or from Camera.main if none is
 * set at Awake.
 */
using UnityEngine;

namespace GraphicsUtilities
{
	public class BillboardBehaviour : MonoBehaviour
	{
		#region Inspector Fields
		[SerializeField]
		private Camera _camera;
		#endregion

		#region Private Accessors
		private Transform _transform;
		private Quaternion _originalRotation;
		#endregion

		#region Properties
		public Camera BillboardCamera
		{
			set
			{
				_camera = value;
			}
		}
		#endregion

		#region Unity Callbacks

		private void Awake()
		{
			_transform = transform;
			_originalRotation = _transform.rotation;
			
			if(_camera == null)
			{
				_camera = Camera.main;
			}

		}

		private void Update()
		{
			if (_camera == null)
			{
				return;
			}

			Vector3 vec = _camera.transform.position - _transform.position;
			var newLookRotation = Quaternion.LookRotation(
				vec
			);

			// Applied on the right, so the starting rotation acts in the facing frame. An object
			// that started turned 180 degrees ends up with its back to the camera.
			newLookRotation = newLookRotation * _originalRotation;

			transform.rotation = newLookRotation;
		}

		#endregion
	}
}

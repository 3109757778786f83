/*
 * Spins a RectTransform about its z axis at _rotationSpeed degrees per second, turning in the
 * negative direction when clockwise; at a speed of 50 and 60 frames per second, each frame turns
 * about 0.83 degrees.
 */
using Attributes;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UI
{
	public class RotateRectTransformOverTimeBehaviour : MonoBehaviour
	{
		[Require]
		[SerializeField]
		private RectTransform _transform;

		private float _currentRotation;
		[SerializeField]
		private bool _clockwise = true;
		[SerializeField]
		private float _rotationSpeed = 50f;


		private void Start()
		{
			_currentRotation = _transform.rotation.eulerAngles.z;
		}


		private void Update()
		{
			_currentRotation = _clockwise ? -_rotationSpeed*Time.deltaTime : _rotationSpeed*Time.deltaTime;

			_transform.Rotate(new Vector3(0f, 0f, _currentRotation));
		}

	}
}

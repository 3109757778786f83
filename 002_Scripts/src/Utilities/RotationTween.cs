/*
 * Rotates the object by _rotations degrees per second in the chosen space, so (0, 90, 0) turns it
 * a quarter turn each second.
 */
using UnityEngine;

namespace Utilities
{
	class RotationTween : MonoBehaviour
	{
		[SerializeField]

		private Vector3 _rotations;

		[SerializeField]

		private Space _rotationSpace;

		void Update () {
			transform.Rotate (_rotations * Time.deltaTime, _rotationSpace);
		}
	}
}

/*
 * Sets Unity's target frame rate once on Awake from the inspector value, which is 30 unless
 * changed.
 */
namespace GraphicsUtilities
{
	using UnityEngine;

	public class SetTargetFramerateOnAwakeBehaviour : MonoBehaviour
	{
		#region Inspector Fields

		[SerializeField]
		private int _targetFrameRate = 30;

		#endregion

		#region Unity Methods

		private void Awake()
		{
			Application.targetFrameRate = _targetFrameRate;
		}

		#endregion
	}
}

using UnityEngine;

namespace Video
{
	/// <summary>
	/// Causes given Transform to adjust its X axis scale such that related, scaled quantities (mesh bounds visible to camera) match given camera's aspect.
	/// </summary>
	public class AspectScale : MonoBehaviour
	{
		[SerializeField]
		[Tooltip("Camera whose aspect we want to match")]
		private Camera _camera;

		[SerializeField]
		[Tooltip("Scale to apply to the aspect calculation")]
		private float _scale = 1;

		private void Start()
		{
			// Applied once at Start. E.g. aspect 16/9 with scale 2 gives x of about 3.56, with y
			// and z at 2.
			transform.localScale = new Vector3(_scale * _camera.aspect, _scale, _scale);
		}
	}
}

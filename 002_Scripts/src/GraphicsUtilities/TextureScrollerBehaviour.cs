/*
 * Scrolls a renderer's main texture and its _MaskTex texture by offsets that grow with time.
 */
namespace GraphicsUtilities
{
	using UnityEngine;

	public class TextureScrollerBehaviour : MonoBehaviour
	{
		#region Inspector Fields

		[SerializeField]
		private float xSpeed;
		[SerializeField]
		private float ySpeed;

		#endregion

		#region Private Accessors

		private Material _material;
		private Vector2 _offset;

		#endregion

		#region Unity Callbacks

		private void Awake()
		{
			// Reading Renderer.material gives this renderer its own material instance, so the
			// scrolling does not affect other renderers.
			_material = GetComponent<Renderer>().material;
		}

		private void Update () {
			// Computed from Time.time rather than accumulated. With xSpeed 0.1 at 5 seconds, the
			// main offset x is 0.5 and the mask offset x is -0.25, moving opposite at half speed.
			_offset = new Vector2(Time.time * xSpeed, Time.time * ySpeed);

			// Update main texture
			_material.mainTextureOffset = _offset;

			// Update mask texture
			_material.SetTextureOffset("_MaskTex", _offset * -.5f);
		}

		#endregion
	}
}

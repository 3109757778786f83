using UnityEngine;
using Attributes;
using UnityEngine.UI;

namespace Utilities
{
	public class SetRawImageColorInEditorBehaviour : MonoBehaviour
	{
		[SerializeField] [Require]
		private RawImage _rawImage;
		[SerializeField]
		private Color _editorColor;

		private void Start()
		{
#if UNITY_EDITOR
			_rawImage.color = _editorColor;
#endif
		}
	}
}

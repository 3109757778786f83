using UnityEngine;
using UnityEngine.UI;

using Attributes;

namespace Assets.Scripts.Video
{
	/// <summary>
	/// Holds a required RawImage and a material path that is set in the inspector.
	/// </summary>
	internal class SetRawImageMaterialOnStartBehaviour : MonoBehaviour
	{
		/// <summary>
		/// The _image.
		/// </summary>
		[Require]
		[SerializeField]
		private RawImage _image;

		/// <summary>
		/// The material path.
		/// </summary>
		[SerializeField]
		private string _materialPath = "Materialis/WinNativeVideo";
		
		void Awake()
		{
		}
	}
}

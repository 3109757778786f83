/*
 * Maps a value linearly from the value range onto the scale range and applies the result to x and
 * y; invert mirrors it within the scale range. Example: with a value range of 0–10 and a scale
 * range of 1–2, a value of 8 gives 1.8, or 1.2 inverted. Values outside the range are not clamped.
 */
using Attributes;
using UnityEngine;

namespace UI
{
	public class ScaleRectTransformByValueRangeBehaviour : MonoBehaviour
	{
		[Require]
		[SerializeField]
		private RectTransform _transformToScale;

		[SerializeField]
		private float _minValue;

		[SerializeField]
		private float _maxValue;

		[SerializeField]
		private float _minScale;

		[SerializeField]
		private float _maxScale;

		[SerializeField]
		private bool invert;

		public void Scale(float value)
		{

			float normalizedValue = (value - _minValue)/(_maxValue - _minValue);

			normalizedValue = normalizedValue * (_maxScale - _minScale) + _minScale;

			if (invert)
			{
				normalizedValue = (_minScale + _maxScale) - normalizedValue;
			}

			_transformToScale.localScale = new Vector3(normalizedValue, normalizedValue, 1);
		}
	}
}

/*
 * Scales a list of items by their distance from the snap scroll view's current position. Each
 * scroll change recomputes a falloff per item, which is 1 at the item's snap point and drops to 0
 * one step away, then clamps it into the scale range. Initialize swaps in a new list and applies
 * it at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
	public class ScaleRectTransformByFalloffBehaviour : MonoBehaviour
	{
		[SerializeField]
		private List<RectTransform> _rectTransforms;

		[SerializeField]
		private ScrollViewSnapToBehaviour _scrollViewSnapTo;

		[SerializeField]
		private float scaleMinimum = 0.5f;
		[SerializeField]
		private float scaleMaximum = 1.0f;

		public List<RectTransform> RectTransforms { get { return _rectTransforms; } }

		private void Awake()
		{
			_scrollViewSnapTo.ScrollPositionChanged += ScrollViewSnapTo_ScrollPositionChanged;
		}

		public void Initialize(List<RectTransform> rects)
		{
			_rectTransforms = rects;

			SetRectTransformsScaleValues();
		}

		private void Start()
		{
			SetRectTransformsScaleValues();
		}

		private void ScrollViewSnapTo_ScrollPositionChanged(object sender, ScrollPositionChangedEventArgs e)
		{
			SetRectTransformsScaleValues();
		}

		private void SetRectTransformsScaleValues()
		{
			if(_rectTransforms == null || _rectTransforms.Count < 1)
			{
				return;
			}

			// The loop runs over the snap view's item count, which stays 0 until that view has
			// initialized, so the scales are left unchanged before then.
			for(int i = 0; i < _scrollViewSnapTo.ItemCount; i++)
			{
				RectTransform rectTransform = _rectTransforms[i];

				if(rectTransform != null)
				{
					rectTransform.localScale = GetClampedVector3ScaleValue(i);
				}
			}
		}

		private Vector3 GetClampedVector3ScaleValue(int index)
		{
			float[] normalizedFalloffs = GetNormalizedFalloffs();

			return new Vector3(
				Mathf.Clamp(normalizedFalloffs[index], scaleMinimum, scaleMaximum),
				Mathf.Clamp(normalizedFalloffs[index], scaleMinimum, scaleMaximum),
				Mathf.Clamp(normalizedFalloffs[index], scaleMinimum, scaleMaximum));
		}

		private float[] GetNormalizedFalloffs()
		{
			int numberOfItems = _scrollViewSnapTo.ItemCount;
			float[] normalizedFalloffs = new float[numberOfItems];

			// Positions are flipped so that item 0 is nearest when the view sits at normalized 1.
			// Example with 5 items (step 0.25) at 0.9: item 0 lies 0.1 away, so its falloff is 0.6
			// and its scale 0.6; item 1 lies 0.15 away, so its falloff is 0.4, clamped up to 0.5.
			float normalizedPosition = 1f - _scrollViewSnapTo.CurrentNormalizedPosition;

			for(int i = 0; i < numberOfItems; i++)
			{
				float distance = 0;
				normalizedFalloffs[i] = 1;

				// A single item has step size 0, so it skips the division and keeps a falloff of
				// 1.
				if(numberOfItems > 1)
				{
					distance = Mathf.Abs(_scrollViewSnapTo.PositionArray[i] - normalizedPosition);
					normalizedFalloffs[i] = CalculateNormalizedFalloff(distance);
				}
			}

			return normalizedFalloffs;
		}

		private float CalculateNormalizedFalloff(float distance)
		{
			float normalizedFalloff = distance / _scrollViewSnapTo.StepSize;
			float flipNormalization = 1f - normalizedFalloff;

			return Mathf.Clamp(flipNormalization, 0f, 1f);
		}

		public RectTransform GetRectTransformFromIndex(int index)
		{
			RectTransform rectTransform = null;

			// Indices count from the end of the list: with 5 items, index 0 returns element 4, and
			// out-of-range indices return null.
			index = _rectTransforms.Count - 1 - index;

			if (_rectTransforms.Count > index && index >= 0)
			{
				rectTransform = _rectTransforms[index];
			}

			return rectTransform;
		}

		private void OnDestroy()
		{
			if(_scrollViewSnapTo != null)
			{
				_scrollViewSnapTo.ScrollPositionChanged -= ScrollViewSnapTo_ScrollPositionChanged;
			}
		}
	}
}

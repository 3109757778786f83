/*
 * Fades a UI Image's alpha toward 1 or 0 over the serialized fade-in or fade-out time, using a
 * coroutine that lerps from whatever alpha the image has when it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ForceAwarenessFTUE
{
	public class AnimateAlphaBehaviour : MonoBehaviour
	{
		[SerializeField]
		[Attributes.Require]
		private Image _image;
		[Attributes.Require]
		[SerializeField]
		private float _fadeInTime;
		[SerializeField]
		[Attributes.Require]
		private float _fadeOutTime;

		public void FadeIn()
		{
			StartCoroutine(ChangeAlpha(1f, _fadeInTime));
		}

		public void FadeOut()
		{
			StartCoroutine(ChangeAlpha(0f, _fadeOutTime));
		}

		private IEnumerator ChangeAlpha(float targetAlpha, float duration)
		{
			float startingAlpha = _image.color.a;
			float time = 0;
			while (time < 1f)
			{
				// time is a 0..1 progress fraction. With a duration of 0.5 at 60 fps, each frame
				// adds about 0.033, so the fade takes about 30 frames. The last step overshoots 1,
				// so the assignment after the loop snaps alpha exactly to the target.
				time += Time.deltaTime / duration;
				Color color = new Color(_image.color.r, _image.color.g, _image.color.b, Mathf.Lerp(startingAlpha, targetAlpha, time));
				_image.color = color;
				yield return null;
			}
			_image.color = new Color(_image.color.r, _image.color.g, _image.color.b, targetAlpha);
		}
	}
}

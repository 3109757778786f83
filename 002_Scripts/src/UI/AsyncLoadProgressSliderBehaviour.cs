/*
 * Copies the loader's LoadProgress into the slider value every frame, with no scaling between
 * their ranges.
 */
using UnityEngine;
using UnityEngine.UI;
using AppFlow.Behaviours;
using Attributes;

namespace UI
{
	public class AsyncLoadProgressSliderBehaviour : MonoBehaviour
	{
		#region private

		[SerializeField, Require]
		private Slider _slider;

		[SerializeField, Require]
		private LoadAsyncSceneOnStartBehaviour _asyncLevelLoader;

		private void Update()
		{
			_slider.value = _asyncLevelLoader.LoadProgress;
		}
		#endregion
	}
}

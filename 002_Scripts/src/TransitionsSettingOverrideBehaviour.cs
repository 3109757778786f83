/*
 * Replaces a transition controller's animation settings with the values serialized on this object.
 */
using UnityEngine;

public class TransitionsSettingOverrideBehaviour : MonoBehaviour
{

	[SerializeField]
	private TransitionControlerBehaviour _controler;

	[SerializeField]
	private float _delayBetweenAnimationStarts;

	[SerializeField]
	private Gradient _transitionInGradient;

	[SerializeField]
	private AnimationCurve _transitionInCurve;

	[SerializeField]
	private float _transitionInAnimationDuration;

	[SerializeField]
	private Gradient _transitionOutGradient;

	[SerializeField]
	private AnimationCurve _transitionOutCurve;

	[SerializeField]
	private float _transitionOutAnimationDuration;

	#region private

	private void Start()
	{
		// In Start, the in and out durations, curves and gradients are copied only when the
		// controller is not set to take its settings from the singleton. Otherwise none of these
		// values are applied.
		if (!_controler.GetSettingsFromSingelton)
		{
			_controler.TransitionInAnimationDuration = _transitionInAnimationDuration;
			_controler.TransitionOutAnimationDuration = _transitionOutAnimationDuration;
			_controler.TransitionInCurve = _transitionInCurve;
			_controler.TransitionOutCurve = _transitionOutCurve;
			_controler.TransitionInGradient = _transitionInGradient;
			_controler.TransitionOutGradient = _transitionOutGradient;
		}
	}

	#endregion

	
}

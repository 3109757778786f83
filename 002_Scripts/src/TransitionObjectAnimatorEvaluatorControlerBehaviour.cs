/*
 * Drives a set of scale and alpha animators as one transition, raising Started when Animate begins
 * and Ended when a chosen animator finishes. Animate raises Started first, then hooks the
 * completion of one animator, then starts all of them. Ended is tied to the last alpha animator
 * when there are any, and otherwise to the last transform animator. The handler unhooks itself
 * before raising Ended. The setters push one curve, gradient or duration to every animator, and
 * SetStartState evaluates each one at time 0.
 */
using UnityEngine;
using System;
using System.Linq;
using Scripts.Analytics;

public class TransitionObjectAnimatorEvaluatorControlerBehaviour : MonoBehaviour
{
	[SerializeField]
	private AnimateTransfromScaleBehaviour[] _transfromAnimatiors;

	[SerializeField]
	private ThingsWithColorAlphaGradientAnimationBehaviour[] _alphaAniamtors;

	/// <summary>
	/// Holds the length of whichever array was hooked, so _animationCount - 1 addresses the same
	/// element when unhooking.
	/// </summary>
	private int _animationCount;

	#region public

	public event EventHandler<EventArgs> Started;
	public event EventHandler<EventArgs> Ended;

	[ContextMenu("Animate")]
	public void Animate()
	{
		SendStarted();
		RegisterForLastAnimationEndedEvent();
		AnimateTransformAnimations();
		AnimateAlphaAnimations();
	}

	#endregion

	#region non-public

	private void AnimateTransformAnimations()
	{
		foreach(var anim in _transfromAnimatiors)
		{
			anim.Animate();
		}
	}

	private void AnimateAlphaAnimations()
	{
		foreach(var anim in _alphaAniamtors)
		{
			anim.Animate();
		}
	}

	/// <summary>
	/// With no alpha and no transform animators, nothing is hooked and Ended comes only from
	/// OnDisable.
	/// </summary>
	private void RegisterForLastAnimationEndedEvent()
	{
		_animationCount = _alphaAniamtors.Count();
		if(_animationCount > 0)
		{
			_alphaAniamtors[_animationCount - 1].Ended += this.AlphaFinalFinalAnimationEnded;
		}
		else
		{
			_animationCount = _transfromAnimatiors.Count();
			if(_transfromAnimatiors.Count() > 0)
			{
				_transfromAnimatiors[_animationCount - 1].Ended += this.TransformFinalFinalAnimationEnded;
			}
		}
	}

	private void SendStarted()
	{
		if(this.Started != null)
		{
			Started(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Disabling the object raises Ended as well, however far the animation has run.
	/// </summary>
	private void OnDisable()
	{
		if(this.Ended != null)
		{
			Ended(this, EventArgs.Empty);
		}
	}

	private void AlphaFinalFinalAnimationEnded(object sender, System.EventArgs e)
	{
		UnregisterFromAlphaEndedEvent();
		if(this.Ended != null)
		{
			Ended(this, EventArgs.Empty);
		}
		}

	private void UnregisterFromAlphaEndedEvent()
	{
		if(_alphaAniamtors[_animationCount - 1] != null)
		{
			_alphaAniamtors[_animationCount - 1].Ended -= this.AlphaFinalFinalAnimationEnded;
		}
	}

	private void TransformFinalFinalAnimationEnded(object sender, System.EventArgs e)
	{
		UnregisterFromTransfromEndedEvent();
		if(this.Ended != null)
		{
			Ended(this, EventArgs.Empty);
		}
		}

	private void UnregisterFromTransfromEndedEvent()
	{
		if(_transfromAnimatiors[_animationCount - 1] != null)
		{
			_transfromAnimatiors[_animationCount - 1].Ended -= this.TransformFinalFinalAnimationEnded;
		}
	}

	public void SetScaleCurves(AnimationCurve curve)
	{
		foreach(var anim in _transfromAnimatiors)
		{
			anim.Curve = curve;
		}
	}

	public void SetAlphaGradients(Gradient grad)
	{
		foreach(var anim in _alphaAniamtors)
		{
			anim.Gradient = grad;
		}
	}

	public void SetAnimationTime(float time)
	{
		foreach(var anim in _transfromAnimatiors)
		{
			anim.AnimationDuration = time;
		}

		foreach (var anim in _alphaAniamtors)
		{
			anim.AnimationDuration = time;
		}
	}

	public void SetStartState()
	{
		foreach(var anim in _transfromAnimatiors)
		{
			anim.Evauluate(0);
		}

		foreach (var anim in _alphaAniamtors)
		{
			anim.Evauluate(0);
		}
	}

	#endregion
}

/*
 * Shared pieces for snapping and flipping UI. A base snap strategy lets callers set its values
 * through public setters while subclasses read them through protected getters. An abstract flip
 * hook is included, along with an adapter that lets an AnimationCurve serve as the interpolator.
 */
using UnityEngine;

namespace UI
{
	public abstract class AbstractSnapToStrategy : ISnapToStrategy
	{
		public float Height
 {
			protected get;
			set;
		}

		public float StepSize
 {
			protected get;
			set;
		}

		public float[] PositionArray
 {
			protected get;
			set;
		}

		public int CurrentIndex
 {
			protected get;
			set;
		}

		public int ClosestIndex
		{
			protected get;
			set;
		}

		public float TargetPosition
		{
			get;
			set;
		}

		public float DecelerationRate
 {
			protected get;
			set;
		}

		public float LerpTime
 {
			protected get;
			set;
		}

		public float NormalizedPosition
		{
			protected get;
			set;
		}

		public float StartPosition
 {
			protected get;
			set;
		}

		public IInterpolaterAdapter InterpolaterAdapter
 {
			private	get;
			set;
		}

		public virtual void CalculatePositionValues(float velocity, DragDirection initialDragDirection)
		{
		}

		/// <summary>
		/// Eases from StartPosition to TargetPosition. The ratio t = totalTime / LerpTime is shaped
		/// by the adapter, and Mathf.Lerp clamps the shaped value to 0..1. For example, totalTime
		/// 0.25 and LerpTime 0.5 give t 0.5, and a linear curve yields the midpoint.
		/// InterpolaterAdapter must be set before the first call.
		/// </summary>
		public float UpdateNormalizedPosition(float totalTime)
		{
			NormalizedPosition = Mathf.Lerp(StartPosition, TargetPosition, InterpolaterAdapter.Interpolate(totalTime/LerpTime));
			return NormalizedPosition;
		}
	}

	public abstract class AbstractTransformFlipperBehaviour : MonoBehaviour
	{
		public abstract void FlipTransform(bool shouldFlip);
	}

	public class AnimationCurveInterpolater : IInterpolaterAdapter
	{

		private AnimationCurve _animationCurve;

		public AnimationCurveInterpolater(AnimationCurve animationCurve)
		{
			_animationCurve = animationCurve;
		}

		public float Interpolate(float time)
		{
			return _animationCurve.Evaluate(time);
		}
	}
}

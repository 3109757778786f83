/*
 * Holds one serialized pan setting: a trip distance threshold, a move duration and an animation
 * curve. PanningCameraBehaviour picks one of these by trip length.
 */
using System;
using UnityEngine;

[Serializable]
public class DistanceCurve {

	[SerializeField] private float _distance;
	[SerializeField] private float _moveTime = 1.0f;
	[SerializeField] private AnimationCurve _curve = AnimationCurve.Linear(0,0,1,1);

	public DistanceCurve () {
		_distance = 0.0f;
		_moveTime = 1.0f;
		// The constructor runs after the field initializers, so an instance built in code ends up
		// with an empty curve, not the linear one.
		_curve = new AnimationCurve();
	}

	public float Distance {
		get { return _distance; }
	}

	public float MoveTime {
		get { return _moveTime; }
	}

	public AnimationCurve Curve  {
		get { return _curve; }
	}
}

/*
 * Starts the down scale animation when the touch reports Down and the up animation when it reports
 * Up. Before starting either one, it stops the other if that animation's coroutine field is set.
 */
using System;
using UnityEngine;

public class AnimateAbstractAnimationEvaluatorOnTouchInterfaceReportedBehaviour : MonoBehaviour
{
    [SerializeField]
	private Effects.TouchInterferenceBehaviour _touch;
    [SerializeField]
	private AnimateTransfromScaleBehaviour _downEvaluation;
    [SerializeField]
	private AnimateTransfromScaleBehaviour _upEvaluation;

	void Awake()
	{
		// _touch must be assigned in the inspector, or Awake throws when subscribing.
		_touch.Down += Touch_Down;
		_touch.Up += Touch_Up;
	}

	void Touch_Down (object sender, EventArgs e)
	{
		if (_upEvaluation._animationCoroutine != null)
		{
			_upEvaluation.StopAnimation();
		}

        _downEvaluation.Animate();
	}

	void Touch_Up (object sender, EventArgs e)
	{
		if (_downEvaluation._animationCoroutine != null)
		{
            _downEvaluation.StopAnimation();
		}

        _upEvaluation.Animate();
	}
}

/*
 * Links pointer down and up reports to two animation evaluators, so that each report stops the
 * other animation and starts its own.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UI;

public class OnPointerMonitorEventAbstractAnimationEvaluatorAnimationBehaviour : MonoBehaviour
{
    [SerializeField]
    private ReportOnPointerDownBehaviour _down;
    [SerializeField]
    private ReportOnPointerUpBehaviour _up;

    [SerializeField]
    private AbstractAnimationEvaluatiorBehaviour _downEvaluation;
    [SerializeField]
    private AbstractAnimationEvaluatiorBehaviour _upEvaluation;


    private void Awake()
    {
        // Subscriptions are made before the null checks, so a missing evaluator is logged but the
        // handlers still run and skip it.
        _down.Reported += Down_Reported;
        _up.Reported += Up_Reported;

        if(_upEvaluation == null)
        {
            Debug.LogError(string.Format("Null _upEvaluation detected on {0}", this.name));
        }

        if(_downEvaluation == null)
        {
            Debug.LogError(string.Format("Null _downEvaluation detected on {0}", this.name));
        }
    }

    /// <summary>
    /// The up animation is stopped before the down one starts, so the two never run at the same
    /// time.
    /// </summary>
    private void Down_Reported(object sender, EventArgs e)
    {
        if(_upEvaluation != null)
        {
            _upEvaluation.StopAnimation();
        }

        if(_downEvaluation != null)
        {
            _downEvaluation.Animate();
        }
    }

    /// <summary>
    /// This mirrors Down_Reported: it stops the down animation, then starts the up one.
    /// </summary>
    private void Up_Reported(object sender, EventArgs e)
    {
        if(_downEvaluation != null)
        {
            _downEvaluation.StopAnimation();
        }

        if(_upEvaluation != null)
        {
            _upEvaluation.Animate();
        }
    }

    private void OnDestroy()
    {
        // The null checks let teardown go on even if a reporter was destroyed or never assigned.
        if(_up != null)
        {
            _up.Reported -= Up_Reported;
        }

        if(_down != null)
        {
            _down.Reported -= Down_Reported;
        }
    }
}

/*
 * Plays a press scale animation on pointer down and a release scale animation on pointer up. Each
 * handler first halts the other animation and snaps it back to its curve's start value, so the two
 * never write the scale at the same time.
 */
using UnityEngine;

public class AnimateAbstractAnimationEvaluatorOnPointerActionBehaviour : MonoBehaviour
{
    [SerializeField]
    UI.ReportOnPointerDownBehaviour _down;
    [SerializeField]
    AnimateTransfromScaleBehaviour _downEvaluation;

    [SerializeField]
    UI.ReportOnPointerUpBehaviour _up;
    [SerializeField]
    AnimateTransfromScaleBehaviour _upEvaluation;
    
    void Awake()
    {
        _down.Reported += Down_Reported;
        _up.Reported += Up_Reported;
    }

    void Down_Reported(object sender, System.EventArgs e)
    {
        _upEvaluation.StopAnimation();
        _upEvaluation.Evauluate(0.0f);

        _downEvaluation.Animate();
    }

    void Up_Reported(object sender, System.EventArgs e)
    {
        _downEvaluation.StopAnimation();
        _downEvaluation.Evauluate(0.0f);

        _upEvaluation.Animate();
    }
}

/*
 * Colors one Material from a Gradient at a given progress. Destruction resets it to the gradient's
 * start.
 */
using UnityEngine;

public class MaterialsColorGradientEvalutionAniamtionBehaviour : AbstractAnimationEvaluatiorBehaviour
{
    [SerializeField]
    private Material _mat;
    [SerializeField]
    private Gradient _grad;

    public override void Evauluate(float percentComplete)
    {
        var color = _grad.Evaluate(percentComplete);
        _mat.color = color;
    }

    private void OnDestroy()
    {
        // Samples at 0, so the material is left at the gradient's first color.
        this.Evauluate(0f);
    }
}

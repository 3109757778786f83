/*
 * Colors a TextMesh by sampling a Gradient at the given progress.
 */
using UnityEngine;

public class TextMeshColorGradientEvauluatorBehaviour : AbstractAnimationEvaluatiorBehaviour
{
    [SerializeField]
    private TextMesh _mesh;
    [SerializeField]
    private Gradient _grad;

    public override void Evauluate(float percentComplete)
    {
        var color = _grad.Evaluate(percentComplete);
        _mesh.color = color;
    }
}

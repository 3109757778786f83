/*
 * Drives the alpha of a set of colored things from a gradient. Each evaluation samples the
 * gradient at the given progress, applies only its alpha and skips null entries. The Gradient
 * property lets callers swap the gradient.
 */
using UnityEngine;
using Effects;

public class ThingsWithColorAlphaGradientAnimationBehaviour : AbstractAnimationEvaluatiorBehaviour
{
    [SerializeField] private Gradient _gradient;
    [SerializeField] private AbstractThingWithColorBehaviour[] _thingsWithAlpha;

    public Gradient Gradient
    {
        get { return _gradient; }
        set { _gradient = value; }
    }


    public override void Evauluate(float percentComplete)
    {
        Color color = _gradient.Evaluate(percentComplete);

        foreach (var thing in _thingsWithAlpha)
        {
            if (thing != null)
            {
                thing.SetAlpha(color.a);
            }
        }
    }
}

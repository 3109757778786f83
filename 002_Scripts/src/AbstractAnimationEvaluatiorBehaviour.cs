using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base for animations driven by a progress value: Animate runs from 0 to 1 over
/// AnimationDuration seconds and subclasses apply each value in Evauluate.
/// </summary>
public abstract class AbstractAnimationEvaluatiorBehaviour : MonoBehaviour
{
    [SerializeField]
    private float _animationDuration = 1.0f;

    /// <summary>
    /// The running animation, or null when none runs. Public so other behaviours can tell whether
    /// the animation is still playing.
    /// </summary>
    public Coroutine _animationCoroutine;

    private int _animationRun;
    private int _finishedRun;

    public event EventHandler<EventArgs> Started;
    public event EventHandler<EventArgs> Ended;

    /// <summary>
    /// In seconds of scaled time.
    /// </summary>
    public float AnimationDuration
    {
        get { return _animationDuration; }
        set { _animationDuration = value; }
    }

    /// <summary>
    /// Applies the animation at percentComplete, from 0 at the start to 1 at the end.
    /// </summary>
    public abstract void Evauluate(float percentComplete);

    /// <summary>
    /// Restarts from 0 if already running. Started is raised before the first value is applied,
    /// so its listeners can still change the animation.
    /// </summary>
    public void Animate()
    {
        StopAnimation();
        int run = ++_animationRun;
        Coroutine coroutine = StartCoroutine(AnimateCoroutine(run));

        // A zero-length run finishes inside StartCoroutine, and an Ended listener may already
        // have started the next run; neither may leave a finished coroutine in the field.
        if (_animationRun == run && _finishedRun != run)
        {
            _animationCoroutine = coroutine;
        }
    }

    /// <summary>
    /// Leaves the animation where it is; Ended is not raised.
    /// </summary>
    public void StopAnimation()
    {
        if (_animationCoroutine != null)
        {
            StopCoroutine(_animationCoroutine);
            _animationCoroutine = null;
        }
    }

    /// <summary>
    /// Always ends on exactly 1, also when the duration is 0 or the last frame overshoots.
    /// </summary>
    private IEnumerator AnimateCoroutine(int run)
    {
        if (Started != null)
        {
            Started(this, EventArgs.Empty);
        }

        float timeElapsed = 0.0f;
        Evauluate(0.0f);

        while (timeElapsed < _animationDuration)
        {
            yield return null;
            timeElapsed += Time.deltaTime;
            Evauluate(Mathf.Clamp01(timeElapsed / _animationDuration));
        }

        if (_animationDuration <= 0.0f)
        {
            Evauluate(1.0f);
        }

        // Cleared before Ended so its listeners may start the animation again.
        _finishedRun = run;
        _animationCoroutine = null;

        if (Ended != null)
        {
            Ended(this, EventArgs.Empty);
        }
    }
}

/*
 * Runs a staggered transition over its child transition objects. It gathers them, loads gradients,
 * scale curves and durations from the settings singleton or from values set through its
 * properties, shuffles the objects and starts each one after a delay. Started fires when a run
 * begins and Ended when the last-started object ends. Both the in and out transitions go through
 * Animate, which restarts any run already in progress.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class TransitionControlerBehaviour : MonoBehaviour
{

  /// <summary>
  /// When this is false, the in and out settings must be set through the properties before
  /// transitions initialize, because GetSettings then leaves them untouched.
  /// </summary>
  [SerializeField] private bool _getSettingsFromSingelton = true;
  private float _delayBetweenAnimationStarts;
  private AnimationCurve _transitionInCurve;
  private float _transitionInAnimationDuration;
  private float _transitionOutAnimationDuration;
  private Gradient _transitionOutGradient;
  private Gradient _transitionInGradient;
  private AnimationCurve _transitionOutCurve;

  [FormerlySerializedAs("_playOnAwake")]
  [Header("Play Settings")]
  [SerializeField]
  private bool _playOnStart = true;
  [SerializeField] private bool _playTranstionIn = true;
  [SerializeField] private bool _playTransitionOut = true;

  private List<TransitionObjectAnimatorEvaluatorControlerBehaviour> _objects;
  private int _animationsStarted;

  public event EventHandler<EventArgs> Started;
  public event EventHandler<EventArgs> Ended;

  Coroutine _waitToSendTransitionOutDataCoroutine;
  Coroutine _animateObjectsCoroutine;

  private bool _initialized;

  public float DelayBetweenAnimationStarts
  {
    get
    {
      return _delayBetweenAnimationStarts;
    }

    set
    {
      _delayBetweenAnimationStarts = value;
    }
  }
  public AnimationCurve TransitionInCurve
  {
    get
    {
      return _transitionInCurve;
    }

    set
    {
      _transitionInCurve = value;
    }
  }
  public float TransitionInAnimationDuration
  {
    get
    {
      return _transitionInAnimationDuration;
    }

    set
    {
      _transitionInAnimationDuration = value;
    }
  }
  public float TransitionOutAnimationDuration
  {
    get
    {
      return _transitionOutAnimationDuration;
    }

    set
    {
      _transitionOutAnimationDuration = value;
    }
  }
  public Gradient TransitionOutGradient
  {
    get
    {
      return _transitionOutGradient;
    }

    set
    {
      _transitionOutGradient = value;
    }
  }
  public Gradient TransitionInGradient
  {
    get
    {
      return _transitionInGradient;
    }

    set
    {
      _transitionInGradient = value;
    }
  }
  public AnimationCurve TransitionOutCurve
  {
    get
    {
      return _transitionOutCurve;
    }

    set
    {
      _transitionOutCurve = value;
    }
  }

  public bool GetSettingsFromSingelton { get { return _getSettingsFromSingelton; } set { _getSettingsFromSingelton = value; } }

  public bool PlayOnStart
  {
    get
    {
      return _playOnStart;
    }
    set
    {
      _playOnStart = value;
    }
  }

  void Start()
  {
    if ( _playOnStart )
    {
      InitializeTransitions( true );
    }
  }

  void GetObjectsFromChildren()
  {
    _objects = GetComponentsInChildren<TransitionObjectAnimatorEvaluatorControlerBehaviour>().ToList();
  }

  void GetSettings()
  {
    if ( GetSettingsFromSingelton )
    {
      var settings = TransitionControlerSettingsProviderBehaviour.Instance;

      SetDelayBetweenAnimationTime( settings );


      TransitionInGradient = settings.TransitionInGradient;
      TransitionInCurve = settings.TransitionInCurve;
      SetTransitonDurations( settings );

      TransitionOutGradient = settings.TransitionOutGradient;
      TransitionOutCurve = settings.TransitionOutCurve;
    }
  }

  /// <summary>
  /// Spreads the singleton's total stagger over the children, so 1 s with 4 objects gives 0.25 s
  /// between starts. With no children the float division gives infinity or NaN rather than an
  /// exception.
  /// </summary>
  private void SetDelayBetweenAnimationTime(TransitionControlerSettingsProviderBehaviour _settings)
  {
    int objectsListCount = _objects.Count;
    DelayBetweenAnimationStarts = _settings.DelayBetweenAnimationStarts / objectsListCount;
  }

  private void SetTransitonDurations(TransitionControlerSettingsProviderBehaviour _settings)
  {
    // Shortens each duration by 0.01 s per object, so with 10 objects a 1 s setting becomes 0.9 s.
    // Enough objects can bring a duration to zero or below.
    var adjustmentForDelayPause = _objects.Count * .01f;
    TransitionInAnimationDuration = _settings.TransitionInAnimationDuration - adjustmentForDelayPause;
    TransitionOutAnimationDuration = _settings.TransitionOutAnimationDuration - adjustmentForDelayPause;
  }

  private IEnumerator WaitToTransition()
  {
    yield return new WaitForEndOfFrame();
  }

  /// <summary>
  /// Runs setup at most once, but only when a TransitionStarterControlerBehaviour sits on the same
  /// object; without one, every call re-collects children and reloads settings. The old
  /// final-object handler is removed before the list is replaced. Children are gathered before
  /// settings because the delay and durations depend on their count.
  /// </summary>
  public void InitializeTransitions(bool startTransitionIn)
  {
    if ( !_initialized )
    { 
      var transiitonStarter = GetComponent<TransitionStarterControlerBehaviour>();
      UnregisterFromFinalAnimation();
      GetObjectsFromChildren();
      GetSettings();

      if ( transiitonStarter != null )
      {
        transiitonStarter.Initialize();
        _initialized = true;
      }
      if ( startTransitionIn)
      {
        SendTransitionInData();
      }
    }
  }

  /// <summary>
  /// Stops a run already in progress and drops its Ended hook before starting a new one, so an out
  /// transition can cut off an in transition.
  /// </summary>
  void Animate()
  {
    InitializeTransitions( false );
    if ( _animateObjectsCoroutine != null )
    {
      StopCoroutine( _animateObjectsCoroutine );
      _animateObjectsCoroutine = null;
      UnregisterFromFinalAnimation();
      _animateObjectsCoroutine = StartCoroutine( AnimateObjects() );
    }
    else
    {
      _animateObjectsCoroutine = StartCoroutine( AnimateObjects() );
    }
  }

  /// <summary>
  /// Shuffles first and hooks Ended on the last object only afterwards, so Ended follows the object
  /// that starts last. Each object then starts DelayBetweenAnimationStarts after the previous one.
  /// </summary>
  private IEnumerator AnimateObjects()
  {
    _animationsStarted = 0;
    RandomizeObjects();
    SendStarted();
    RegisterForFinalAnimationEndedEvent();
    while ( _animationsStarted < _objects.Count )
    {
      _objects[_animationsStarted].Animate();
      yield return new WaitForSeconds( DelayBetweenAnimationStarts );
      _animationsStarted++;
    }
  }

  private void RegisterForFinalAnimationEndedEvent()
  {
    if (_objects.Count > 0)
    {
      _objects[_objects.Count - 1].Ended += AnimationsEnded;
    }
  }

  private void AnimationsEnded( object sender, EventArgs e )
  {
    UnregisterFromFinalAnimation();
    if ( Ended != null )
    {
      Ended( this, EventArgs.Empty );
    }
  }

  /// <summary>
  /// Random.Range with integers excludes its upper bound, so position i is always swapped with an
  /// earlier position from 0 to i-1. With one or zero objects nothing moves.
  /// </summary>
  private void RandomizeObjects()
  {
    for ( int i = _objects.Count - 1; i > 0; i-- )
    {
      var reminder = UnityEngine.Random.Range( 0, i );
      var swapedValue = _objects[i];
      _objects[i] = _objects[reminder];
      _objects[reminder] = swapedValue;
    }
  }

  [ContextMenu( "Send In Data" )]
  void SendTransitionInData()
  {
    if (_playTranstionIn)
    {
      foreach ( var obj in _objects )
      {
        obj.SetAlphaGradients( TransitionInGradient );
        obj.SetScaleCurves( TransitionInCurve );
        obj.SetAnimationTime( TransitionInAnimationDuration );
      }

      SetStartStateOfObjects();
    }
  }

  private void SetStartStateOfObjects()
  {
    foreach (var obj in _objects)
    {
      obj.SetStartState();
    }
    Animate();
  }

  [ContextMenu("Send Out Data")]
  public void SendTransitionOutData()
  {
    if (_playTransitionOut)
    {
      InitializeTransitions( false );
      foreach ( var obj in _objects )
      {
        obj.SetAlphaGradients( TransitionOutGradient );
        obj.SetScaleCurves( TransitionOutCurve );
        obj.SetAnimationTime( TransitionOutAnimationDuration );
      }

      Animate();
    }
  }

  private IEnumerator WaitForAnimationsToEnd(float waitTime)
  {
    yield return new WaitForSeconds(waitTime + (_objects.Count * DelayBetweenAnimationStarts));
    SendTransitionOutData();
  }

  /// <summary>
  /// Guards against a missing list, an empty list and a null final object, so it can run before
  /// initialization and from OnDestroy.
  /// </summary>
  private void UnregisterFromFinalAnimation()
  {
    if (_objects != null && _objects.Count > 0 && _objects[_objects.Count - 1] != null)
    {
      _objects[_objects.Count - 1].Ended -= AnimationsEnded;
    }
  }

  private void SendStarted()
  {
    if ( Started != null )
    {
      Started( this, EventArgs.Empty );
    }
  }

  void OnDestroy()
  {
    UnregisterFromFinalAnimation();
  }
}

/*
 * Routes transition requests from child starters to one TransitionControlerBehaviour and hands the
 * finish back to the starter that asked. Initialize must run before any starter's report is heard,
 * because it subscribes to every child starter and to the controller's Started and Ended. A report
 * sends the transition-out data, and Ended then calls that starter's OnTransitionFinished. While
 * an animation runs, new requests wait until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Scripts.SoundEffects;
using UnityEngine.Serialization;

public class TransitionStarterControlerBehaviour : MonoBehaviour
{
    [SerializeField]
    private TransitionControlerBehaviour _transitionStarter;

    [FormerlySerializedAs("_backButton")]
    [SerializeField]
    private FlowControlBehaviour.FlowDirection _backButtonDirection;

    [SerializeField]
    private TransitionPassthroughReporterBehaviour _transitionPassthroughReporter;

    [SerializeField]
    private BankedAudioSourceBehaviour _overrideBackTransitionSound;

    private List<AbstractTransitionStarterBehaviour> _starters;

    private AbstractTransitionStarterBehaviour _transitionTrigger;

    private FlowControlBehaviour _backButtonInstance;

    private bool _animationActive;

    private bool _initialized;

    #region public

    /// <summary>
    /// Setting the direction also updates the back button created in Awake, so a later change
    /// reaches the live button.
    /// </summary>
    public FlowControlBehaviour.FlowDirection BackButtonDirection
    {
        get { return _backButtonDirection; }

        set
        {
            _backButtonDirection = value;
            if (_backButtonInstance != null)
            {
                _backButtonInstance.Direction = value;
            }
        }
    }

    [HideInInspector]
    public FlowControlBehaviour.FlowDirection FlowDirectionInjectionOverride
    {
        set { BackButtonDirection = value; }
    }
    #endregion

    #region non public


    private void Awake()
    {
        // The back button is built from a prefab on the settings singleton, parented to this
        // object and given the serialized direction.
        _backButtonInstance = FlowControlBehaviour.Instantiate(_backButtonDirection, SingletonBehaviour<TransitionControlerSettingsProviderBehaviour>.Instance.BackFlowPrefab, this.transform);
        if (_overrideBackTransitionSound != null)
        {
            _backButtonInstance.OverrideTransitionSound(_overrideBackTransitionSound);
        }
    }

    /// <summary>
    /// Guarded by _initialized, so repeated calls do not subscribe the handlers twice.
    /// </summary>
    public void Initialize()
    {
        if (_initialized == false)
        {
            GetStartersFromChildren();

            foreach (var starter in _starters)
            {
                starter.Reported += this.StartTransitionAnimation;
            }

            RegisterForEvents();

            _initialized = true;
        }
    }

    private void RegisterForEvents()
    {
        _transitionStarter.Started += this.TransitionStarter_Started;
        _transitionStarter.Ended += this.TransitionAnimationsEnded;
    }

    private void TransitionStarter_Started(object sender, System.EventArgs e)
    {
        _animationActive = true;
    }

    private void GetStartersFromChildren()
    {
        // Includes inactive children, so starters on disabled objects are wired up too.
        _starters = GetComponentsInChildren<AbstractTransitionStarterBehaviour>(true).ToList();
    }

    private void StartTransitionAnimation(object sender, System.EventArgs e)
    {
        if (_animationActive)
        {
            StartCoroutine(StartTransitionWhenAnimationInactiveCoroutine(sender, e));
            return;
        }


        // Only a sender that is an AbstractTransitionStarterBehaviour is remembered and starts the
        // transition. Other senders are ignored.
        _transitionTrigger = sender as AbstractTransitionStarterBehaviour;
        if (_transitionTrigger != null)
        {
            _transitionStarter.SendTransitionOutData();
        }
    }

    /// <summary>
    /// Waits one frame while an animation is active and then retries. The retry waits again if the
    /// animation is still running, so the request is checked each frame until the animation ends.
    /// </summary>
    private IEnumerator StartTransitionWhenAnimationInactiveCoroutine(object sender, System.EventArgs e)
    {
        if (_animationActive)
        {
            yield return null;
        }
        StartTransitionAnimation(sender, e);
    }

    private void TransitionAnimationsEnded(object sender, System.EventArgs e)
    {
        // A trigger that is a TransitionFinishPassthroughBehaviour reports through the passthrough
        // reporter instead of having its own OnTransitionFinished called.
        if (_transitionTrigger as TransitionFinishPassthroughBehaviour != null)
        {
            _transitionPassthroughReporter.SendReport();
        }
        else if (_transitionTrigger != null)
        {
            _transitionTrigger.OnTransitionFinished();
        }

        _animationActive = false;
    }

    private void OnDestroy()
    {
        UnregisterFromEvents();
    }

    private void UnregisterFromEvents()
    {
        if (_transitionStarter != null)
        {
            _transitionStarter.Started -= this.TransitionStarter_Started;
            _transitionStarter.Ended -= this.TransitionAnimationsEnded;
        }
    }
    #endregion
}

/*
 * Base for components that start a transition. SendTransiitonStartEvent plays a sound and raises
 * Reported, and each subclass supplies OnTransitionFinished as the action to run when the
 * transition finishes.
 */
using System;
using Scripts.SoundEffects;
using UnityEngine;

public abstract class AbstractTransitionStarterBehaviour : MonoBehaviour
{
  [SerializeField] private BankedAudioSourceBehaviour _transitionSound;
  [SerializeField] private Sound _uiTransitionSound = Sound.Transition;

  public BankedAudioSourceBehaviour TransitionSound { get { return _transitionSound; } set { _transitionSound = value; } }

  public event EventHandler<EventArgs> Reported;

  public void SendTransiitonStartEvent()
  {
    // An assigned banked source takes priority. Otherwise the UI sound plays unless it is
    // Sound.None.
    if ( _transitionSound != null )
    {
      _transitionSound.Play();
    }
    else if ( _uiTransitionSound != Sound.None )
    {
      Scripts.SoundEffects.UISounds.Instance.PlaySound( _uiTransitionSound );
    }

    if ( Reported != null )
    {
      Reported( this, EventArgs.Empty );
    }
  }

  public abstract void OnTransitionFinished();
}

/*
 * Steps an expected connection state on each call, shows it in a label and pushes it to the
 * tracker, which is looked up from the singleton on first use and then cached.
 */
using AppFlow;
using AppFlow.Behaviours;
using UnityEngine;
using UnityEngine.UI;

public class ExpectedConnectionStateTogglerBehaviour : MonoBehaviour {
  private IExpectedConnectionStateTracker _expectedConnectionStateTracker;
  [SerializeField] private Text _expectedConnectionStateLabel;

  private ExpectedConnectionState _expectedConnectionState = ExpectedConnectionState.Initial;

  private IExpectedConnectionStateTracker ExpectedConnectionStateTracker 
  {
    get 
    {
      if ( _expectedConnectionStateTracker == null ) 
      {
        _expectedConnectionStateTracker = SingletonBehaviour<ExpectedConnectionStateTrackerBehaviour>.Instance;
      }
      return _expectedConnectionStateTracker;
    }
  }

  /// <summary>
  /// Moves Initial to Connected to Disconnected. Once Disconnected, later calls leave the state
  /// unchanged but still refresh the label and resend it to the tracker.
  /// </summary>
  public void ToggleExpectedConnectionState()
  {
      if(_expectedConnectionState == ExpectedConnectionState.Initial)
      {
          _expectedConnectionState = ExpectedConnectionState.Connected;
      }
      else if(_expectedConnectionState == ExpectedConnectionState.Connected)
      {
          _expectedConnectionState = ExpectedConnectionState.Disconnected;
      }
      _expectedConnectionStateLabel.text = "Expected Connection State: " + _expectedConnectionState.ToString();
      ExpectedConnectionStateTracker.SetExpectedConnectionState(_expectedConnectionState, false);
  }
}

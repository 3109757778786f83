/*
 * A button click starts the transition with its sound and Reported event, and finishing the
 * transition does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionFinishPassthroughBehaviour : AbstractTransitionStarterBehaviour
{
  [SerializeField] private Button _button;

  private void Awake()
  {
    _button.onClick.AddListener(SendTransiitonStartEvent);
  }

  public override void OnTransitionFinished() { }
}

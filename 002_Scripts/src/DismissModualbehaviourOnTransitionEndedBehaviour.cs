/*
 * A button click starts the transition through the base class, and when the transition finishes
 * the referenced module is dismissed with the configured resolution condition value.
 */
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.UI;

public class DismissModualbehaviourOnTransitionEndedBehaviour : AbstractTransitionStarterBehaviour
{
  [SerializeField] private Button _button;
  [SerializeField] private ModuleBehaviour _moduleBehaviour;
  [SerializeField] private int _resolutionCondition;

  private void Awake()
  {
    _button.onClick.AddListener( SendTransiitonStartEvent );
  }

  public override void OnTransitionFinished()
  {
    _moduleBehaviour.Dismiss(_resolutionCondition);
  }
}

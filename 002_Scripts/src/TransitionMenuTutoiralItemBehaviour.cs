/*
 * A button click, wired in Start, starts the transition, and when the transition finishes the
 * tutorial menu item's Clicked is invoked.
 */
using UnityEngine;
using UnityEngine.UI;
using Settings;

public class TransitionMenuTutoiralItemBehaviour : AbstractTransitionStarterBehaviour
{
  [SerializeField] private TutorialMenuItemBehaviour _tutorialMenuItem;
  [SerializeField] private Button _button;

  private void Start()
  {
    _button.onClick.AddListener(SendTransiitonStartEvent);   
  }

  public override void OnTransitionFinished()
  {
    _tutorialMenuItem.Clicked();
  }
}

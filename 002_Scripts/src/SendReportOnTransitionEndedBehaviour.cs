/*
 * A button click starts the transition through the base class, and when the transition finishes
 * the referenced reporter sends its report.
 */
using ButtonClickedMonitor;
using UnityEngine;
using UnityEngine.UI;

public class SendReportOnTransitionEndedBehaviour : AbstractTransitionStarterBehaviour
{
  [SerializeField] private Button _button;
  [SerializeField] private SendReportBehaviour _reporter;

  private void Awake()
  {
    _button.onClick.AddListener( SendTransiitonStartEvent );
  }

  public override void OnTransitionFinished()
  {
    _reporter.SendReport();
  }
}

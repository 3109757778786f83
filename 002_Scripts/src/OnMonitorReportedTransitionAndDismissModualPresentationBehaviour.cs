/*
 * Starts the transition, with its sound and Reported event, whenever the referenced monitor
 * reports, and dismisses the module with condition 0 when the transition finishes. The monitor
 * subscription is removed on destroy.
 */
using System;
using ModulePresentationV2;
using UnityEngine;

public class OnMonitorReportedTransitionAndDismissModualPresentationBehaviour : AbstractTransitionStarterBehaviour
{
  [SerializeField] private AbstractMonitorBehaviour _reporter;
  [SerializeField] private ModuleBehaviour _module;

  private void Awake()
  {
    _reporter.Reported += Reporter_Reported;
  }



  private void OnDestroy()
  {
    _reporter.Reported -= Reporter_Reported;
  }

  public override void OnTransitionFinished()
  {
    _module.Dismiss(0);
  }

  private void Reporter_Reported(object sender, EventArgs e)
  {
    SendTransiitonStartEvent();
  }
}

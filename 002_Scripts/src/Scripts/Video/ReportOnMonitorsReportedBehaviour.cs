/*
 * Monitor that re-raises Reported, passing on the same event arguments, whenever any of the
 * assigned monitors reports, so several monitors act as one.
 */
using UnityEngine;

namespace Scripts.Video
{
  public class ReportOnMonitorsReportedBehaviour : ModulePresentationV2.AbstractMonitorBehaviour
  {
    [SerializeField] private ModulePresentationV2.AbstractMonitorBehaviour[] _monitors;

    private void Awake()
    {
      // With an empty array this monitor never reports, and a monitor listed twice has each report
      // relayed twice.
      for (int i = 0; i < _monitors.Length; i++)
      {
        _monitors[i].Reported += ReportOnMonitorsReportedBehaviour_Reported;
      }
    }

    private void ReportOnMonitorsReportedBehaviour_Reported(object sender, System.EventArgs e)
    {
      OnReported(e);
    }

    private void OnDestroy()
    {
      for (int i = 0; i < _monitors.Length; i++)
      {
        _monitors[i].Reported -= ReportOnMonitorsReportedBehaviour_Reported;
      }
    }
  }
}

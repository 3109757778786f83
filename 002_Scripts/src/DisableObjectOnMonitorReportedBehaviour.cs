/*
 * Deactivates the assigned object each time the required monitor raises Reported. The handler is
 * added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using Attributes;
using ModulePresentationV2;
using System;

public class DisableObjectOnMonitorReportedBehaviour : MonoBehaviour
{
  [SerializeField, Require] private AbstractMonitorBehaviour _monitor;
  [SerializeField] private GameObject _object;

  private void Awake()
  {
    _monitor.Reported += Monitor_Reported;
  }

  private void Monitor_Reported(object sender, EventArgs e)
  {
    _object.SetActive(false);
  }

  private void OnDestroy()
  {
    // Unity's null check skips unsubscribing when the monitor is already destroyed.
    if (_monitor != null)
    {
      _monitor.Reported -= Monitor_Reported;
    }
  }
}

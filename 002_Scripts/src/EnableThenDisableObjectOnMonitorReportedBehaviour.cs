/*
 * Shows the assigned object on every monitor report and hides it after a delay measured from the
 * latest report.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Attributes;

public class EnableThenDisableObjectOnMonitorReportedBehaviour : MonoBehaviour
{
  [SerializeField] private float _disableDelay = 2f;
  [SerializeField, Require] private ModulePresentationV2.AbstractMonitorBehaviour _monitor;
  [SerializeField] private GameObject _object;

  float _timer;

  Coroutine _delayCR;

  private void Awake()
  {
    _monitor.Reported += Monitor_Reported;
  }

  private void Monitor_Reported(object sender, System.EventArgs e)
  {
    _object.SetActive(true);
    // Each report refills the shared timer, so a running countdown is extended instead of
    // restarted; with a 2s delay, reports at 0s and 1.5s hide the object near 3.5s.
    _timer = _disableDelay;

    if (_delayCR == null)
    {
      _delayCR = StartCoroutine(DisableAfterDelay());
    }
  }

  IEnumerator DisableAfterDelay()
  {
    while (_timer > 0f)
    {
      yield return null;
      _timer -= Time.deltaTime;
    }

    _object.SetActive(false);

    _delayCR = null;
  }

  private void OnDestroy()
  {
    if (_monitor != null)
    {
      _monitor.Reported -= Monitor_Reported;
    }
  }
}

/*
 * Clears the remembered band by calling ForgetForceBand on the name preference manager each time
 * the required monitor reports.
 */
using Attributes;
using ModulePresentationV2;
using Settings;
using System;
using UnityEngine;

namespace MyForceBand
{
  public class ForgetForceBandOnMonitorReportedBehaviour : MonoBehaviour
  {
    [SerializeField, Require] private AbstractMonitorBehaviour _monitor;
    private IForceBandNamePrefManager _namePrefManager;

    /// <summary>
    /// Resolved lazily on the first report rather than in Awake, and cached once non-null.
    /// </summary>
    private IForceBandNamePrefManager NamePrefManager
    {
      get
      {
        if (_namePrefManager == null)
        {
          _namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
        }

        return _namePrefManager;
      }
    }

    private void Awake()
    {
      _monitor.Reported += Monitor_Reported;
    }

    private void Monitor_Reported(object sender, EventArgs e)
    {
      NamePrefManager.ForgetForceBand();
    }

    private void OnDestroy()
    {
      // Unity's null check skips unsubscribing from a monitor already destroyed.
      if (_monitor != null)
      {
        _monitor.Reported -= Monitor_Reported;
      }
    }
  }
}

/*
 * Selects the configured menu item in the assigned combat training menu each time the monitor
 * reports. The handler is attached in Awake and removed in OnDestroy when the monitor still
 * compares non-null.
 */
using CombatTraining;
using ModulePresentationV2;
using UnityEngine;

/// <summary>
/// Sets an ArmoryMenuBehaviour's SetSelectedItem on a monitor's Reported event.
/// </summary>
public class SetSelectedArmoryItemOnMonitorReportedBehaviour : MonoBehaviour
{
    [SerializeField]
    [Attributes.Require]
    private CombatTrainingMenuBehaviour _armoryMenu;

    [Attributes.Require]
    [SerializeField]
    private CombatTrainingMenuItemBehaviour _armoryItem;

    [Attributes.Require]
    [SerializeField]
    private AbstractMonitorBehaviour _monitor;

    private void Awake()
    {
        _monitor.Reported += _monitor_Reported;
    }

    private void _monitor_Reported(object sender, System.EventArgs e)
    {
        _armoryMenu.SetSelectedItem(_armoryItem);
    }

    private void OnDestroy()
    {
        if (null != _monitor)
        {
            _monitor.Reported -= _monitor_Reported;
        }
    }
}

/*
 * Restarts the assigned timer with a random duration between _minTime and _maxTime each time the
 * monitor reports.
 */
using ModulePresentationV2;
using UnityEngine;

public class StartTimerOnMonitorReported : MonoBehaviour
{
    [SerializeField]
    private float _minTime;

    [SerializeField]
    private float _maxTime;

    [SerializeField]
    [Attributes.Require]
    private TimerBehaviour _timer;

    [Attributes.Require]
    [SerializeField]
    private AbstractMonitorBehaviour _monitor;

    private void Awake()
    {
        _monitor.Reported += monitor_Reported;
    }

    void monitor_Reported (object sender, System.EventArgs e)
    {
        // Stopping first means a report that arrives mid-countdown starts over with a new random
        // length. With bounds 2 and 5, that length falls anywhere from 2 to 5.
        _timer.StopTimer();
        _timer.StartTimer(Random.Range(_minTime, _maxTime));
    }

    private void OnDestroy()
    {
        if (null != _monitor)
        {
            _monitor.Reported -= monitor_Reported;
        }
    }
}

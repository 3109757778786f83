/*
 * Waits for as many Reported events as there are monitors. At that count it plays every listed
 * sprite color animator and starts counting again.
 */
using System;
using ModulePresentationV2;
using Scripts.Effects;
using UnityEngine;

public class PlaySpriteRendererListColorAnimatorOnMonitorReportedBehaviour : MonoBehaviour
{
    [SerializeField]
    private AbstractMonitorBehaviour[] _monitors;
    [SerializeField]
    private SpriteRendererListColorAnimatorBehaviour[] _animators;

    private int _reportCount;
    private void Awake()
    {
        foreach (var monitor in _monitors)
        {
            monitor.Reported += Monitor_Reported;
        }
    }

    private void Monitor_Reported(object sender, System.EventArgs e)
    {
        // This counts events, not distinct monitors. With three monitors, one monitor reporting
        // three times also triggers the animators.
        _reportCount++;
        PlayIfCountMeetsLength();
    }

    private void PlayIfCountMeetsLength()
    {
        if (_reportCount == _monitors.Length)
        {
            foreach (var animator in _animators)
                animator.Animate();

            // The count is reset only after a trigger, so the next round again needs a number of
            // reports equal to the monitor count.
            _reportCount = 0;
        }
    }
}

/*
 * A monitor behaviour with an empty Start; nothing here triggers a report.
 */
using UnityEngine;

using ModulePresentationV2;

public class LaunchForcebandAppIfInstalled : AbstractMonitorBehaviour
{
    void Start()
    {
    }
}

/*
 * Event data carrying the MyForceBandEndResolution with which the band setting module ended. The
 * value is fixed at construction and exposed read-only.
 */
using ModulePresentationV2;
using Settings;
using System;
using UnityEngine;

namespace MyForceBand
{
	public class ForceBandSettingFactoryEndedEventArgs : EventArgs
	{
    private MyForceBandEndResolution _endResolution;

    public ForceBandSettingFactoryEndedEventArgs(MyForceBandEndResolution endResolution)
    {
      _endResolution = endResolution;
    }

    public MyForceBandEndResolution EndResolution
    {
      get { return _endResolution; }
    }
  }
}

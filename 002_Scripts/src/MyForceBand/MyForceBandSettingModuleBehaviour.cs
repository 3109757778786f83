/*
 * Module view whose EndResolution the factory reports when the view is dismissed.
 */
using ModulePresentationV2;
using Settings;
using UnityEngine;

namespace MyForceBand
{
  public class MyForceBandSettingModuleBehaviour : AbstractModuleBehaviour
  {
    public MyForceBandEndResolution EndResolution { get; set; }

  }
}

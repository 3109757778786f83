/*
 * Factory for the band setting module that raises FactoryEnded with the view's EndResolution when
 * the view is dismissed; OnShow does nothing.
 */
using ModulePresentationV2;
using System;

namespace MyForceBand
{
  public class MyForceBandSettingModuleFactory : AbstractModuleFactoryBehaviour<MyForceBandSettingModuleBehaviour>, IForceBandSettingModuleFactory
  {
    public event EventHandler<ForceBandSettingFactoryEndedEventArgs> FactoryEnded;

    protected override void OnShow(MyForceBandSettingModuleBehaviour viewInstance)
    {
    }

    protected override void OnDismissed(MyForceBandSettingModuleBehaviour viewInstance)
    {
      // No event is raised for a null view or when nobody is subscribed.
      if (viewInstance != null && FactoryEnded != null)
      {
        FactoryEnded(this, new ForceBandSettingFactoryEndedEventArgs(viewInstance.EndResolution));
      }
    }
  }
}

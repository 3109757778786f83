/*
 * Module factory for HowToWearModuleBehaviour views, whose OnShow hook does nothing.
 */
using UnityEngine;

namespace Tutorials {
    public class HowToWearModuleFactoryBehaviour : ModulePresentationV2.AbstractModuleFactoryBehaviour<HowToWearModuleBehaviour>
    {
		protected override void OnShow(HowToWearModuleBehaviour viewInstance)
		{
		}
    }
}

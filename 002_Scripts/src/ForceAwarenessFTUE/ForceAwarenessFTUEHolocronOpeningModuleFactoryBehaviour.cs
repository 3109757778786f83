/*
 * A module factory for holocron opening views whose OnShow override adds no behaviour when a view
 * is shown.
 */
using UnityEngine;
using Scripts.Connection;
using UI;

namespace ForceAwarenessFTUE
{
	public class ForceAwarenessFTUEHolocronOpeningModuleFactoryBehaviour : ModulePresentationV2.AbstractModuleFactoryBehaviour<HolocronOpeningModuleBehaviour>
	{
		protected override void OnShow(HolocronOpeningModuleBehaviour viewInstance)
		{
		}
	}
}

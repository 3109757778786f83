/*
 * A module view that exposes the age gate settings storage assigned by its factory.
 */
using ModulePresentationV2;
using Settings;

namespace FTUE
{
	public class AgeInputModuleBehaviour : AbstractModuleBehaviour
	{
        public AgeGateSettingsStorageBehaviour AgeGateSettings { get; set; }
	}
}

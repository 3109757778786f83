/*
 * Compares the stored player age with the age of consent from another blackboard component. An age
 * equal to the threshold passes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace Scripts.BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class IsOfAgeConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<global::Settings.AgeGateSettingsStorageBehaviour> _ageSettingsStorage;
		[RequiredField]
		public BBParameter<global::FTUE.CheckForAgeOfConsentContainerBehaviour> _ageOfConsentChecker;

		protected override bool OnCheck ()
		{
			return _ageSettingsStorage.value.PlayerAge >= _ageOfConsentChecker.value.AgeOfConsent;
		}
	}
}

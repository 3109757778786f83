/*
 * Returns the unlocked flag of the main menu item supplied through the blackboard.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Settings;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class IsMainMenuItemUnlockedConditionTask : ConditionTask
	{
		[RequiredField]
		public BBParameter<MainMenuItemBehaviour> _mainMenuItem;

		protected override bool OnCheck ()
		{
			return _mainMenuItem.value.IsUnlocked;
		}
	}
}

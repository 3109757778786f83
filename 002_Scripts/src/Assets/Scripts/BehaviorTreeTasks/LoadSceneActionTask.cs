/*
 * Loads the scene named by the blackboard parameter through SceneManager, then ends the action at
 * once with success.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class LoadSceneActionTask : ActionTask 
	{
		[RequiredField]
		public BBParameter<string> _sceneName;

		protected override void OnExecute ()
		{
			SceneManager.LoadScene (_sceneName.value);
			EndAction (true);
		}
	}
}

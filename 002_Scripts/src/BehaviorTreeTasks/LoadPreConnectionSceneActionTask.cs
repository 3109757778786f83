/*
 * Asks the pre-connection provider singleton for the previous scene, logs the name, loads that
 * scene and succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class LoadPreConnectionSceneActionTask : ActionTask
	{
		/// <summary>
		/// The singleton is not cached. Each read looks it up again, so the log and the load each
		/// fetch it separately.
		/// </summary>
		private PreConnectionSceneProviderBehaviour PreviousSceneProvider 
		{	get{ return SingletonBehaviour<PreConnectionSceneProviderBehaviour>.Instance; } }

		protected override void OnExecute ()
		{
			Debug.Log ("LoadPreConnectionSceneActionTask + Loading previous scene: " + PreviousSceneProvider.PreviousScene);
			SceneManager.LoadScene (PreviousSceneProvider.PreviousScene);
			EndAction(true);

			base.OnExecute ();
		}
	}
}

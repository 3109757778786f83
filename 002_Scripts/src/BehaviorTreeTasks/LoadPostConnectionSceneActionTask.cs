/*
 * Asks the post-connection provider singleton for the next scene, logs the name, loads that scene
 * and succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class LoadPostConnectionSceneActionTask : ActionTask
	{
		/// <summary>
		/// The singleton is not cached. Each read looks it up again, so the log and the load each
		/// fetch it separately.
		/// </summary>
		private PostConnectionSceneProviderBehaviour NextSceneProvider 
		{	get{ return SingletonBehaviour<PostConnectionSceneProviderBehaviour>.Instance; } }

		protected override void OnExecute ()
		{
			Debug.Log ("LoadPostConnectionSceneActionTask + Loading next scene: " + NextSceneProvider.NextScene);
			SceneManager.LoadScene (NextSceneProvider.NextScene);
			EndAction(true);

			base.OnExecute ();
		}
	}
}

/*
 * Starts a transition when the required monitor reports, and loads the named scene once the
 * transition finishes, so the scene change waits for the transition. OnDestroy unhooks the monitor
 * if it still exists.
 */
using UnityEngine;
using ModulePresentationV2;
using Attributes;
using UnityEngine.SceneManagement;

namespace Transitions
{
	public class TransitionSceneLoadOnMonitorReportedBehaviour : AbstractTransitionStarterBehaviour
	{
		#region non-public

		[SerializeField, Require]
		private AbstractMonitorBehaviour _monitor;

		[SerializeField]
		private string _sceneName;

		private void Awake()
		{
			_monitor.Reported += this.Monitor_Reported;
		}

		private void Monitor_Reported(object sender, System.EventArgs e)
		{
			SendTransiitonStartEvent();
		}

		public override void OnTransitionFinished()
		{
			SceneManager.LoadScene(_sceneName);
		}

		private void OnDestroy()
		{
			if(_monitor != null)
			{
				_monitor.Reported -= this.Monitor_Reported;
			}
		}

		#endregion
	}
}

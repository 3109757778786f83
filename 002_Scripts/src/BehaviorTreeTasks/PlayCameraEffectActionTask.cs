/*
 * Asks the camera effects player to play a named state for a given duration, then succeeds
 * immediately without waiting for the effect to end.
 */
using Cameras;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
	public class PlayCameraEffectActionTask : ActionTask
	{
		[RequiredField]
		public BBParameter<CameraEffectsPlayerBehaviour> _cameraEffectsPlayer;
		[RequiredField]
		public BBParameter<string> _stateName;

		/// <summary>
		/// Defaults to -1. The value is passed to PlayEffect as it is.
		/// </summary>
		public float _duration = -1f;

		protected override void OnExecute()
		{
			_cameraEffectsPlayer.value.PlayEffect(_stateName.value, _duration);

			base.OnExecute();

			EndAction(true);
		}
	}
}

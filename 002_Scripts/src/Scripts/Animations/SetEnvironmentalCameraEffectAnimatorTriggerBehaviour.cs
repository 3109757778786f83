/*
 * Runnable that plays the named environmental effect on the camera provider singleton's effects
 * player each time Run is called.
 */
using Cameras;
using Runnables;
using UnityEngine;

namespace Scripts.Animations
{
	public class SetEnvironmentalCameraEffectAnimatorTriggerBehaviour : AbstractRunnableBehaviour
	{
		[SerializeField]
		string _triggerName;

		public override void Run ()
		{
			CameraProviderBehaviour.Instance.EnvironmentalEffectsPlayer.PlayEffect(_triggerName);
		}
	}
}

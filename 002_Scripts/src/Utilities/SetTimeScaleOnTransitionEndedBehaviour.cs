/*
 * Waits for the assigned transition controller to raise Ended, then passes _newTimeScale to a
 * SetTimeScaleBehaviour once.
 */
using UnityEngine;
using Attributes;

namespace Utilities
{
	public class SetTimeScaleOnTransitionEndedBehaviour : MonoBehaviour
	{
		[SerializeField] [Require]
		private SetTimeScaleBehaviour _timeScaleSetter;

        [SerializeField] [Require]
        private TransitionControlerBehaviour _transitionController;

		/// <summary>
		/// Defaults to 0, which stops time-scaled updates if the value is left unset in the
		/// inspector.
		/// </summary>
		[SerializeField]
		private float _newTimeScale;

		private void Awake()
		{
			_transitionController.Ended += TransitionController_Ended;
		}

		private void TransitionController_Ended( object sender, System.EventArgs e )
		{
            Debug.Log( "SetTimeScaleOnTransitionEndedBehaviour + Setting time scale: " + _newTimeScale );

			// Unsubscribing here makes the change one-shot, so later Ended events leave the time
			// scale alone.
			_transitionController.Ended -= TransitionController_Ended;
			_timeScaleSetter.SetTimeScale( _newTimeScale );
		}

		private void OnDestroy()
		{
			if (_transitionController != null)
				_transitionController.Ended -= TransitionController_Ended;
		}
	}
}

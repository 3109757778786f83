/*
 * Watches the band's streamed rotation and writes a blackboard boolean that says whether the arm
 * lies within an angle range from pointing straight down. Awake subscribes to the rotation
 * adapter's updates. Updates are only evaluated between StartCheckingAngle and StopCheckingAngle.
 * OnDestroy stops the stream and unsubscribes.
 */
using Connection;
using Connection.Behaviours;
using ModulePresentationV2;
using UnityEngine;
using Scripts.Connection;
using NodeCanvas.Framework;

namespace ForceAwarenessFTUE
{
	public class ArmHeightMonitorBehaviour : AbstractMonitorBehaviour
	{
		[Attributes.Require]
		[SerializeField]
		private ForceBandRotationStreamingAdapterBehaviour _rotationStreamingAdapter;
		[SerializeField]
		[Attributes.Require]
		private Transform _referenceTransformObject;
		[SerializeField]
		[Attributes.Require]
		private Vector2 _armDetectionRange;
		[SerializeField]
		[Attributes.Require]
		private Blackboard _blackboard;
		[Attributes.Require]
		[SerializeField]
		private string _blackBoardValueName;

		private IAppModeAdapter _appModeAdapter;
		private IAppModeAdapter AppModeAdapter
		{
			get
			{
				if(_appModeAdapter == null)
				{
					_appModeAdapter = SingletonBehaviour<ForceBandAppModeAdapterBehaviour>.Instance;
				}
				return _appModeAdapter;
			}
		}

		private bool _shouldCheckForAngle;

		public void StartCheckingAngle()
		{
			_shouldCheckForAngle = true;
		}

		public void StopCheckingAngle()
		{
			_shouldCheckForAngle = false;
		}

		void Awake()
		{
			_rotationStreamingAdapter.RotationDataUpdated += _rotationStreamingAdapter_RotationDataUpdated;
		}

		private void _rotationStreamingAdapter_RotationDataUpdated(object sender, RotationDataUpdatedEventArgs e)
		{
			if (_shouldCheckForAngle)
			{
				// The rotation is copied onto a reference transform so that its forward axis can
				// be compared with world down. The angle is 0 when forward points straight down
				// and 180 when it points straight up.
				_referenceTransformObject.rotation = e.Rotation;
				float angle = Vector3.Angle(_referenceTransformObject.forward, Vector3.down);
				// Both bounds are exclusive. With a range of (30, 90), an angle of 45 writes true,
				// while an angle of 30 or 120 writes false.
				if (angle > _armDetectionRange.x && angle < _armDetectionRange.y)
				{
					_blackboard.SetValue(_blackBoardValueName, true);
				}
				else
				{
					_blackboard.SetValue(_blackBoardValueName, false);
				}
			}
		}

		void OnDestroy()
		{
			_rotationStreamingAdapter.StopListening();
			_rotationStreamingAdapter.RotationDataUpdated -= _rotationStreamingAdapter_RotationDataUpdated;
		}
	}
}

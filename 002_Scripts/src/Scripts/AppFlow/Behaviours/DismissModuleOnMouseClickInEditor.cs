/*
 * Dismisses the assigned module on a left mouse click in the editor. When touch driving is
 * enabled, it also dismisses on a fresh touch.
 */
using ModulePresentationV2;
using Settings;
using Attributes;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours
{
	public class DismissModuleOnMouseClickInEditor : MonoBehaviour
	{
		[SerializeField]
		ModuleBehaviour _module;

		TouchDrivePersistence _touchDrivingPersistence;

		bool _hadNoTouches;

		public DismissModuleOnMouseClickInEditor ()
		{
		}

		TouchDrivePersistence TouchDrivingPersistence
		{
			get
			{
				if(_touchDrivingPersistence == null)
				{
					_touchDrivingPersistence = new TouchDrivePersistence(new PlayerPrefsAdapter());
				}
				return _touchDrivingPersistence;
			}
		}

		void OnGUI ()
		{
			if (Application.isEditor && Input.GetMouseButtonDown(0))
			{
				_module.Dismiss();
			}
			else if(TouchDrivingPersistence.IsTouchDriveEnabled)
			{
				// Dismisses only when a call sees touches after a call that saw none, so a touch
				// already held does not count. For example, counts 1, 0, 2 dismiss at 2.
				if(_hadNoTouches && Input.touchCount > 0)
				{
					_module.Dismiss();
				}
				else 
				{
					_hadNoTouches = Input.touchCount == 0;
				}
			}
		}
	}
}

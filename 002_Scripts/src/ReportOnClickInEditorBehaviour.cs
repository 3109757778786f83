/*
 * Reports a press in one of two cases: a left mouse press while running in the editor, or else,
 * when touch driving is enabled in settings read through player preferences, any touch seen after
 * a touch-free OnGUI call.
 */
using Settings;
using System;
using ModulePresentationV2;
using UnityEngine;

public class ReportOnClickInEditorBehaviour : AbstractMonitorBehaviour
{
	private TouchDrivePersistence _touchDrivingPersistence;
	private bool _hadNoTouches;

	private TouchDrivePersistence TouchDrivingPersistence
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

	private void OnGUI()
	{
		if (Application.isEditor && Input.GetMouseButtonDown(0))
		{
			OnReported(EventArgs.Empty);
		}
		else if(TouchDrivingPersistence.IsTouchDriveEnabled)
		{
			if(_hadNoTouches)
			{
				if(Input.touchCount > 0)
				{
					OnReported(EventArgs.Empty);
				}
			}
			else
			{
				// The flag latches: once a call sees zero touches it stays true, and every later
				// call that sees a touch reports.
				_hadNoTouches = Input.touchCount == 0;
			}
		}
	}
}

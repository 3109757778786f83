/*
 * Reports once in Start. With _reportInEditorOnly set, the report goes through EditorReport, whose
 * calls exist only when UNITY_EDITOR is defined, so builds stay silent.
 */
using System;
using System.Diagnostics;
using ModulePresentationV2;
using UnityEngine;

namespace UI
{
	public class ReportOnStartBehaviour : AbstractMonitorBehaviour
	{
		[SerializeField]
		private bool _reportInEditorOnly;

		private void Start()
		{
			if(_reportInEditorOnly)
			{
				EditorReport();
			}
			else
			{
				OnReported(EventArgs.Empty);
			}
		}

		[Conditional("UNITY_EDITOR")]
		private void EditorReport()
		{
			OnReported(EventArgs.Empty);
		}
	}
}

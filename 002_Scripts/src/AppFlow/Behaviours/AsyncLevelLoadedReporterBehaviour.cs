/*
 * Start launches a coroutine that polls the async scene loader once per frame. It reports a single
 * time when LoadProgress reaches 0.9, and the coroutine then ends.
 */
using Attributes;
using ModulePresentationV2;
using System;
using System.Collections;
using UnityEngine;

namespace AppFlow.Behaviours
{
	public class AsyncLevelLoadedReporterBehaviour : AbstractMonitorBehaviour
	{
		[SerializeField][Require]
		LoadAsyncSceneOnStartBehaviour _asyncLevelLoader;

		bool _hasReported;

		void Start()
		{
			StartCoroutine(ReportAsyncLevelLoad());
		}

		IEnumerator ReportAsyncLevelLoad()
		{
			while(!_hasReported)
			{
				if(_asyncLevelLoader.LoadProgress >= 0.9f)
				{
					_hasReported = true;
					OnReported(EventArgs.Empty);
				}

				yield return null;
			}
		}
	}
}

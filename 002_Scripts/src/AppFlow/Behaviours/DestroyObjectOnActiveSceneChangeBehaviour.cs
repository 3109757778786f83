/*
 * Destroys the configured GameObject when the async scene loader raises SceneLoaded. The
 * subscription is made in Awake and removed in OnDestroy if the loader still exists.
 */
using Attributes;
using UnityEngine;

namespace AppFlow.Behaviours
{
	public class DestroyObjectOnActiveSceneChangeBehaviour : MonoBehaviour
	{
		[SerializeField][Require]
		LoadAsyncSceneOnStartBehaviour _asyncSceneLoader;

		[SerializeField][Require]
		GameObject _objectToDestroy;

		void Awake()
		{
			_asyncSceneLoader.SceneLoaded += AsyncSceneLoader_SceneActivated;
		}

		void AsyncSceneLoader_SceneActivated (object sender, SceneActivatedEventArgs e)
		{
			Destroy(_objectToDestroy);
		}

		void OnDestroy()
		{
			if(_asyncSceneLoader != null)
			{
				_asyncSceneLoader.SceneLoaded -= AsyncSceneLoader_SceneActivated;
			}
		}
	}
}

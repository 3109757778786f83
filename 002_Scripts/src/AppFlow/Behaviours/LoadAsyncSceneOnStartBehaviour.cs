/*
 * Starts an asynchronous scene load in Start when all preconditions pass, but holds activation
 * back until ActivateScene is called. A coroutine polls the load operation every frame and raises
 * SceneLoaded once the operation reports done. In the meantime LoadProgress exposes the
 * operation's progress.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System;
using ConditionsV2;
using System.Collections;

namespace AppFlow.Behaviours
{
    public class LoadAsyncSceneOnStartBehaviour : MonoBehaviour, IAsyncLevelLoader
	{
        [SerializeField]
        private AbstractPassiveConditionBehaviour[] _preconditions;

        [SerializeField]
        public string _sceneName;

		[SerializeField]
		private bool _loadAdditively;

        private Scene _sceneToLoad;
        private AsyncOperation _asyncOperation;

        public event EventHandler<SceneActivatedEventArgs> SceneLoaded;

        public float LoadProgress
        {
            get
            {
                // Returns 0 before a load starts or when the preconditions failed; while
                // activation is held back, Unity's progress stops at 0.9.
                return (null != _asyncOperation) ? _asyncOperation.progress : 0;
            }
        }

        private bool _sceneLoadReported;

        private void Start()
		{
			if (AbstractPassiveConditionBehaviour.ArePreconditionsMet(_preconditions))
            {
				_asyncOperation = SceneManager.LoadSceneAsync(_sceneName, _loadAdditively ? LoadSceneMode.Additive : LoadSceneMode.Single);
                // With activation held back isDone stays false, so SceneLoaded cannot fire before
                // ActivateScene is called.
                _asyncOperation.allowSceneActivation = false;
                StartCoroutine(BroadcastSceneLoad());
            }
        }

        public void ActivateScene()
        {
            // Does nothing if Start never began a load, for example because a precondition was not
            // met.
            if(null != _asyncOperation)
            {
                Debug.Log("LoadAsyncSceneOnStartBehaviour + Activate scene called");
                _asyncOperation.allowSceneActivation = true;
            }
        }

        private IEnumerator BroadcastSceneLoad()
        {
            // Checks once per frame; the flag ends the loop after a single report.
            while(_sceneLoadReported == false)
            {
                if(_asyncOperation.isDone)
                {
                    SendSceneLoadedEvent();
                    _sceneLoadReported = true;
                }
                yield return null;
            }
        }

        private void SendSceneLoadedEvent()
        {
            if(null != SceneLoaded)
            {
                SceneLoaded(this, new SceneActivatedEventArgs { SceneName = _sceneName });
            }
        }
    }
}

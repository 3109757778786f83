/*
 * Action task that additively loads a scene by name unless a scene with that name is already
 * loaded. It succeeds at once without waiting for the asynchronous load to finish.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.SceneManagement;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class AsyncLoadSceneAdditiveActionTask : ActionTask
    {

        public string _sceneName;

        protected override void OnExecute()
        {
            base.OnExecute();

            var loadedScene = false;
            var currentScenes = UnityEngine.SceneManagement.SceneManager.sceneCount;
            for (var i = 0; i < currentScenes; i++)
            {
                var scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
                // Matching uses the scene name only, so a loaded scene at another path with the
                // same name also counts.
                if (scene.name == _sceneName)
                {
                    loadedScene = true;
                    break;
                }
            }

            if (loadedScene == false)
            {
                SceneManager.LoadSceneAsync(_sceneName, LoadSceneMode.Additive);
            }
            EndAction(true);
        }
    }
}

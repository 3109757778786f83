/*
 * Action that searches the loaded scenes for one named _sceneName, with or without the Scenes/
 * prefix, unloads it by build index and frees unused assets. It ends successfully whether or not a
 * match was found.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class UnloadSceneActionTask : ActionTask
    {
        public string _sceneName;

        protected override void OnExecute()
        {
            base.OnExecute();

            // A loaded scene may match either the bare name or the name with the folder prefix.
            string combinedPath = "Scenes/" + _sceneName;

            int buildIndex = -1;
            // Stops at the first match; each scene that does not match is logged.
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);

                if (scene.name == _sceneName || scene.name == combinedPath)
                {
                    // A scene that is not in the build settings reports a build index of -1 and is
                    // then treated as not found.
                    buildIndex = scene.buildIndex;
                    break;
                }
                else
                {
                    Debug.Log($"UnloadSceneActionTask.OnExecute - found already loaded scene with name {scene.name} which doesn't match the name ({_sceneName}) that we're looking for...");
                }
            }

            if (buildIndex != -1)
            {
                Debug.Log($"UnloadSceneActionTask.OnExecute - unloading scene {_sceneName} with build index {buildIndex}");
                SceneManager.UnloadScene(buildIndex);

                // Starts freeing assets no longer referenced once the scene is gone; the call
                // returns before this finishes.
                Resources.UnloadUnusedAssets();
            }
            else
            {
                Debug.Log($"UnloadSceneActionTask.OnExecute - no build index found for scene {_sceneName}");
            }

            EndAction(true);
        }
    }
}

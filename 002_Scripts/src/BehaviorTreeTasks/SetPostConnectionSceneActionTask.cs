/*
 * Action that stores _sceneName as NextScene on the PostConnectionSceneProviderBehaviour singleton
 * and ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Utilities;

namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks/App Flow")]
    public class SetPostConnectionSceneActionTask : ActionTask
    {
        public string _sceneName;


        protected override void OnExecute()
        {
            // Written without validation; the singleton must exist when this runs.
            SingletonBehaviour<PostConnectionSceneProviderBehaviour>.Instance.NextScene = _sceneName;

            base.OnExecute();
            EndAction(true);
        }
    }
}

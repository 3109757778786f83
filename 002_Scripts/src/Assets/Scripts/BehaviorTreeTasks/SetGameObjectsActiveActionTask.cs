/*
 * Behavior-tree action that sets every GameObject in a blackboard list active or inactive
 * according to _shouldEnable, then ends successfully at once.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class SetGameObjectsActiveActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<List<GameObject>> _gameObjects;

        public bool _shouldEnable;

        protected override void OnExecute()
        {
            // An empty list ends the action with nothing changed.
            foreach (GameObject gameObject in _gameObjects.value)
            {
                gameObject.SetActive(_shouldEnable);
            }

            base.OnExecute();
            EndAction(true);
        }
    }
}

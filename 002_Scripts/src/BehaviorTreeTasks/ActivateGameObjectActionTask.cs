/*
 * Action task that sets a game object's active state and then succeeds at once, including when no
 * object is assigned.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class ActivateGameObjectActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<GameObject> _gameObjectParam;
        [RequiredField]
        public bool _bActivate = false;
        [RequiredField]
        public bool _bEnableDisable = false;

        protected override void OnExecute()
        {
            // A null object skips both the component loop and the activation.
            if (_gameObjectParam.value != null)
            {
                GameObject target = _gameObjectParam.value;
                if (target != null)
                {
                    // When _bEnableDisable is set, every MonoBehaviour on the target itself, but
                    // not on its children, is enabled or disabled to match _bActivate before the
                    // object is toggled.
                    if (_bEnableDisable)
                    {
                        var scripts = target.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < scripts.Length; i++)
                        {
                            scripts[i].enabled = _bActivate;
                        }
                    }

                    target.SetActive(_bActivate);
                }
            }

            EndAction(true);
            base.OnExecute();
        }
    }
}

/*
 * Behaviour-tree action that starts a fog density change towards _fogDensity over
 * _interpalationLength seconds. With _waitTillFinish set, it keeps running until the controller
 * raises DensityDone and removes its handler before ending. Otherwise it ends as soon as the
 * change has started.
 */
using System;
using Effects;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class FogDensitySetterTask : ActionTask
    {
        [SerializeField]
        public BBParameter<WorldFogControlerBehaviour> _controler;

        /// <summary>
        /// Range limits the inspector value to between 0 and 1.
        /// </summary>
        [Range(0f, 1f)]
        [SerializeField]
        public float _fogDensity;

        [SerializeField]
        public bool _waitTillFinish;

        [SerializeField]
        public float _interpalationLength = 1.0f;

        protected override void OnExecute()
        {
            if (_waitTillFinish)
            {
                _controler.value.DensityDone += Controler_DensityDone;
                _controler.value.ChangeFogDensity(_interpalationLength, _fogDensity);
            }
            else
            {
                _controler.value.ChangeFogDensity(_interpalationLength, _fogDensity);
                // In NodeCanvas, EndAction with no argument ends the action as a success.
                EndAction();
            }

            base.OnExecute();
        }

        private void Controler_DensityDone(object sender, EventArgs e)
        {
            if(_controler.value != null)
            {
                _controler.value.DensityDone -= Controler_DensityDone;
            }
            EndAction();
        }
    }
}

/*
 * Behaviour-tree action that plays every listed effect interpolator forward, with Play(true), over
 * _duration seconds. It succeeds at once and does not wait for the effects to finish.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class FadeInEffectActionTask : ActionTask
    {
        /// <summary>
        /// An empty list plays nothing and the task still succeeds.
        /// </summary>
        [RequiredField]
        public BBParameter<List<AbstractClampedInterpolatorBehaviour>> _effectInterpolators;

        public float _duration;

        protected override void OnExecute()
        {
            foreach (AbstractClampedInterpolatorBehaviour interpolator in _effectInterpolators.value)
            {
                interpolator.Play(true, _duration);
            }
            EndAction(true);
            base.OnExecute();
        }
    }
}

/*
 * Starts every interpolator in a blackboard list with the same direction, duration and reset flag,
 * then succeeds at once without waiting for any of them to finish.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class PlayInterpolatorsForDurationActionTask : ActionTask {
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<List<AbstractClampedInterpolatorBehaviour>> _interpolators;

        /// <summary>
        /// Passed unchanged to each interpolator's Play. The task does not time this duration
        /// itself.
        /// </summary>
        public float _duration;
        public bool _playForward;

        public bool _resetTime;

        protected override void OnExecute()
        {
            foreach (AbstractClampedInterpolatorBehaviour interpolator in _interpolators.value)
            {
                interpolator.Play(_playForward, _duration, _resetTime);
            }

            EndAction(true);

            base.OnExecute();
        }
    }
}

/*
 * Action that moves MovingTransform from its position at start toward TargetTransform's current
 * position over time, and ends once the two nearly coincide.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class TranslateTransformToTransformActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<Transform> MovingTransform;
        [RequiredField]
        public BBParameter<Transform> TargetTransform;

        [RequiredField]
        public float TranslationRate = 0.5f;

        private Vector3 _originalPosition;
        private float _timer;

        protected override void OnExecute()
        {
            // The start point is fixed at execution, while the target is read again on every
            // update, so a moving target is followed.
            _originalPosition = MovingTransform.value.transform.position;

            _timer = 0f;

            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            float distantToDestination = (MovingTransform.value.transform.position - TargetTransform.value.transform.position).magnitude;

            if (!distantToDestination.NearlyEqual(0f))
            {
                // t equals _timer times TranslationRate, so at the default 0.5 the move takes 2
                // seconds; Lerp clamps t at 1, which places the transform on the target.
                Vector3 lerpVector = Vector3.Lerp(_originalPosition, TargetTransform.value.transform.position, _timer * TranslationRate);
                MovingTransform.value.transform.position = lerpVector;
            }
            else
            {
                // Arrival is checked before moving, so the action ends on the update after the one
                // that reached the target.
                EndAction(true);
            }

            // The timer advances after the move, so the first update uses t of 0 and leaves the
            // transform at its start.
            _timer += Time.deltaTime;
            base.OnUpdate();
        }
    }
}

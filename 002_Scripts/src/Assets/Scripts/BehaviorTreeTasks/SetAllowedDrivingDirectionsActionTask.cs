/*
 * Behavior-tree action that pushes one DriveDirection value into a blackboard-bound
 * RestrictedVelocityProviderBehaviour and finishes successfully in the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Drive;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SetAllowedDrivingDirectionsActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<RestrictedVelocityProviderBehaviour> _restrictedVelocityProvider;

        [RequiredField]
        public DriveDirection _driveDirection;

        protected override void OnExecute()
        {
            // The blackboard value is used directly, so the provider must be bound before this
            // runs.
            _restrictedVelocityProvider.value.SetAllowedDirections(_driveDirection);

            EndAction(true);

            base.OnExecute();
        }
    }
}

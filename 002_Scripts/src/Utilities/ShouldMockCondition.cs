/*
 * A condition that is met when the given persistence object has touch driving enabled or when
 * running in the Unity editor.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace Utilities
{
    public class ShouldMockCondition : AbstractCondition
    {
        TouchDrivePersistence _touchDrivingPersistence;

        public ShouldMockCondition(
            TouchDrivePersistence touchDrivingPersistence)
        {
            _touchDrivingPersistence = touchDrivingPersistence;
        }

        public override bool IsMet
        {
            get
            {
                // The editor check makes this true in the editor whatever the stored setting is;
                // both values are read on every query.
                return _touchDrivingPersistence.IsTouchDriveEnabled || Application.isEditor;
            }
        }
        protected override void CleanupConditions()
        {
        }
    }
}

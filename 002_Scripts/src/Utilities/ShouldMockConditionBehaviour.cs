/*
 * Builds a ShouldMockCondition backed by a TouchDrivePersistence over a PlayerPrefsAdapter,
 * creating new objects on each call.
 */
using ConditionsV2;
using Settings;

namespace Utilities
{
    public class ShouldMockConditionBehaviour
        :AbstractPassiveConditionBehaviour<ShouldMockCondition>
    {
        protected override ICondition GetCondition()
        {
            TouchDrivePersistence touchPersistance = new TouchDrivePersistence(
                new PlayerPrefsAdapter());

            return new ShouldMockCondition(
                touchPersistance);
        }
    }
}

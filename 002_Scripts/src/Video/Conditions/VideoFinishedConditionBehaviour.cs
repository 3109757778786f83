/*
 * Supplies a VideoFinishedCondition built on the VideoPlayerManagerBehaviour singleton, using the
 * default resolution code of 0.
 */
using ConditionsV2;
using Video.Player;

namespace Video.Conditions
{
    public class VideoFinishedConditionBehaviour : AbstractActiveConditionBehaviour<VideoFinishedCondition>
    {
		protected override IActiveCondition GetCondition()
        {
            return new VideoFinishedCondition(SingletonBehaviour<VideoPlayerManagerBehaviour>.Instance);
        }
    }
}

/*
 * Audio language choices with explicit, non-consecutive underlying values; the declaration order
 * differs from the numeric order.
 */
namespace AudioUpdater
{
    public enum ForceBandAudioLanguage
    {
        English = 1,
        Spanish = 5,
        French = 2
    }
}

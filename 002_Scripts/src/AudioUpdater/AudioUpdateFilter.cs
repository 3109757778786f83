/*
 * Filter choices passed to IAudioUpdaterAdapter.SetAudioUpdateFilter.
 */
namespace AudioUpdater
{
    public enum AudioUpdateFilter
    {
        Spoken,
        Required,
        SpokenAndRequired,
        Rev10,
        JapaneseVOFix
    }
}

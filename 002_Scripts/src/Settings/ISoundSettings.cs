/*
 * Gets and sets sound effect, music and voice-over volumes as floats, plus a subtitles flag,
 * through paired methods rather than properties.
 */
namespace Settings
{
    public interface ISoundSettings
    {
        void SetSoundFxVolume(float normalizedVolume);

        float GetSoundFxVolume();

        void SetMusicVolume(float normalizedVolume);

        float GetMusicVolume();

        void SetVoiceOverVolume(float normalizedVolume);

        float GetVoiceOverVolume();

        void SetSubtitlesShown(bool bShown);

        bool GetSubtitlesShown();
    }
}

/*
 * Declares sound-effect playback plus music start and stop calls and a RestartLatestMusic call.
 */
namespace Scripts.SoundEffects
{
    public interface ISoundManager
    {
        void PlaySound(Sound sound);

        void StartMusic(Music music);

        void RestartLatestMusic();

        void StopMusic();
    }
}

/*
 * Two music tracks; MainMenuLoop is 0 and so is the default.
 */
namespace Scripts.SoundEffects
{
    public enum Music
    {
        MainMenuLoop,
        MenuLoop2
    }
}

/*
 * Sound effect ids; None is 0, so an unset Sound field holds None.
 */
namespace Scripts.SoundEffects
{
    public enum Sound
    {
        None,
        ButtonClick,
        BackButton,
        TypingButton,
        Transition,
        MenuButtonClicked
    }
}

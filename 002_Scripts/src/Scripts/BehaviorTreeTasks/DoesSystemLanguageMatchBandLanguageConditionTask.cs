/*
 * Condition that passes when the band's audio language matches the device's system language and
 * the audio is not locked.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Conditions/Audio Updating")]
    public class DoesSystemLanguageMatchBandLanguageConditionTask : ConditionTask
    {
        public BBParameter<AudioInfoReceivedEventArgs> _audioInfo;

        protected override bool OnCheck()
        {
            // With no audio info on the blackboard, the condition reports true.
            if (_audioInfo.value == null)
            {
                return true;
            }

            // Both sides are converted to AudioLanguage, with ENGLISH passed as the default, so
            // the system language name and the band's string are compared as the same enum.
            AudioLanguage systemLanguageAudioLanguage = Application.systemLanguage.ToString().ToEnum (AudioLanguage.ENGLISH, true);
            AudioLanguage bandLanguageAudioLanguage = _audioInfo.value.Language.ToEnum (AudioLanguage.ENGLISH, true);

            return systemLanguageAudioLanguage == bandLanguageAudioLanguage && !_audioInfo.value.Locked;
        }
    }
}

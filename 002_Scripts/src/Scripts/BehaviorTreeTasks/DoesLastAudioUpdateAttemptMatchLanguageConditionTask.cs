/*
 * Condition that converts the stored audio info's Language string to a SystemLanguage, with
 * English passed as the default, and compares the result with _desiredLanguage.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Conditions/Audio Updating")]
    public class DoesLastAudioUpdateAttemptMatchLanguageConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AudioInfoReceivedEventArgs> _audioInfo;

        [RequiredField]
        public SystemLanguage _desiredLanguage;

        protected override bool OnCheck()
        {
            SystemLanguage languageEnum = _audioInfo.value.Language.ToEnum (SystemLanguage.English);
            return _desiredLanguage == languageEnum;
        }
    }
}

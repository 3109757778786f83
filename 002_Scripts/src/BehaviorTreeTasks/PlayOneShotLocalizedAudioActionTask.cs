/*
 * Uses a localized audio player agent to play the clip for an audio key. It succeeds at once, or,
 * when waiting is requested, once the task's elapsed time passes that clip's length. Pausing the
 * task stops playback if the clip is still playing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Scripts.SoundEffects;

namespace BehaviorTreeTasks
{
    public class PlayOneShotLocalizedAudioActionTask : ActionTask<LocalizedAudioPlayerBehaviour>
    {
        [RequiredField]
        public BBParameter<LocalizedAudioPlayerBehaviour> _localizedAudioPlayer;
        [RequiredField]
        public BBParameter<string> _audioKey;
        [RequiredField]
        public BBParameter<bool> _waitForFinished;

        protected override void OnExecute()
        {
            agent.Play(_audioKey.value);

            if (!_waitForFinished.value)
            {
                EndAction(true);
            }
        }

        protected override void OnUpdate()
        {
            // This check is reached only while waiting, because otherwise the action has already
            // ended. Example: for a 2.5 s clip, the action ends on the first update where
            // elapsedTime exceeds 2.5.
            if (elapsedTime > agent.GetClipLength(_audioKey.value))
            {
                EndAction(true);
            }
        }

        protected override void OnPause()
        {
            if (agent.IsPlaying())
            {
                agent.Stop();
                Debug.Log("PlayOneShotLocalizedAudioActionTask+OnPause: pausing");
            }
        }
    }
}

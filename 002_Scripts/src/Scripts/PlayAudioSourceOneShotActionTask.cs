/*
 * Plays a clip once on the agent AudioSource. When asked to wait, it succeeds after the task's
 * elapsed time exceeds the clip length, and otherwise it succeeds at once. Pausing the task stops
 * the source if it is still playing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Scripts
{
    public class PlayAudioSourceOneShotActionTask : ActionTask<AudioSource>
    {
        [RequiredField] public BBParameter<AudioClip> _clip;
        [RequiredField] public BBParameter<bool> _waitForFinished;

        protected override void OnExecute()
        {
            agent.PlayOneShot(_clip.value);

            if (!_waitForFinished.value)
            {
                EndAction(true);
            }
        }

        protected override void OnUpdate()
        {
            // Example: a 1.2 s clip ends the action on the first update past 1.2 s of task time.
            if (elapsedTime > _clip.value.length)
            {
                EndAction(true);
            }
        }

        protected override void OnPause()
        {
            if (agent.isPlaying)
            {
                agent.Stop();
                Debug.Log("PlayAudioSourceOneShotActionTask+OnPause: pausing");
            }
        }
    }

}

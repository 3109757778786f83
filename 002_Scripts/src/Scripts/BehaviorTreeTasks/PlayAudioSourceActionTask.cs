/*
 * Starts the agent AudioSource with its own assigned clip and succeeds without waiting for
 * playback.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
    public class PlayAudioSourceActionTask : ActionTask<AudioSource>
    {
        protected override void OnExecute()
        {
            agent.Play();
            EndAction(true);
        }
    }
}

/*
 * Action that stops the AudioSource on its agent and ends successfully at once.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

namespace Scripts.BehaviorTreeTasks
{
    public class StopAudioSourceActionTask : ActionTask<AudioSource>
    {
        protected override void OnExecute()
        {
            agent.Stop();
            EndAction(true);
        }
    }
}

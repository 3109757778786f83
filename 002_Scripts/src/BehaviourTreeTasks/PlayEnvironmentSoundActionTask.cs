/*
 * NodeCanvas action task that restarts the serialized AudioSource's clip when both the source and
 * the clip are set, then always ends with success without waiting for the sound to finish.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviourTreeTasks
{
    [Category("Sytavan Tasks")]
    public class PlayEnvironmentSoundActionTask : ActionTask
    {
        #region Serialized Members
        [SerializeField]
        public AudioSource _audioSource;
        #endregion // Serialized Members

        protected override void OnExecute()
        {
            base.OnExecute();

            if (_audioSource != null && _audioSource.clip != null)
            {
                _audioSource.Stop();
                _audioSource.Play();
            }

            EndAction(true);
        }
    }
}

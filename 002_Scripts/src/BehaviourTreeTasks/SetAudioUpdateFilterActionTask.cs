/*
 * Action that passes _filter to the audio updater adapter, found as the
 * ForceBandAudioUpdaterAdapterBehaviour singleton, and ends successfully immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviourTreeTasks
{
    [Category("Sytavan Tasks/Audio Updating")]
    public class SetAudioUpdateFilterActionTask : ActionTask
    {
        private AudioUpdater.IAudioUpdaterAdapter _audioUpdaterAdapter;
        /// <summary>
        /// Resolved on first access and cached, so the singleton must exist when the task first
        /// executes.
        /// </summary>
        private AudioUpdater.IAudioUpdaterAdapter AudioUpdaterAdapter
        {
            get
            {
                if (_audioUpdaterAdapter == null)
                {
                    _audioUpdaterAdapter = SingletonBehaviour<AudioUpdater.ForceBandAudioUpdaterAdapterBehaviour>.Instance;
                }

                return _audioUpdaterAdapter;
            }
        }
        public AudioUpdater.AudioUpdateFilter _filter;

        protected override void OnExecute()
        {
            AudioUpdaterAdapter.SetAudioUpdateFilter(_filter);

            EndAction(true);

            base.OnExecute();
        }
    }
}

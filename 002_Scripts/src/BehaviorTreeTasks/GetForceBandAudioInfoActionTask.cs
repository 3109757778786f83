/*
 * Behaviour-tree action that requests the band's audio info from the audio updater singleton and
 * waits for a reply. Success stores the received event args on the blackboard. Failure stores the
 * error code, clears the audio info and fails the action. Both handlers are attached once at
 * initialisation, and nothing here detaches them.
 */
using AudioUpdater;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Sytavan;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Audio Updating")]
    public class GetForceBandAudioInfoActionTask : ActionTask
    {
        public BBParameter<AudioInfoReceivedEventArgs> _audioInfo;

        public BBParameter<int> _errorCode;

        private IAudioUpdaterAdapter _audioUpdaterAdapter;

        private IAudioUpdaterAdapter AudioUpdaterAdapter
        {
            get
            {
                if (_audioUpdaterAdapter == null)
                {
                    _audioUpdaterAdapter = SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>.Instance;
                }
                return _audioUpdaterAdapter;
            }
        }

        protected override string OnInit()
        {
            AudioUpdaterAdapter.AudioInfoReceived += _audioUpdater_AudioInfoReceived;
            AudioUpdaterAdapter.UpdateFailed += _audioUpdater_UpdateFailed;
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            // Resets the error output to -1 on each run, so a code left by an earlier failure does
            // not carry over into a run that succeeds.
            _errorCode.value = -1;
            UnityEngine.Debug.Log("QRS GetForceBandAudioInfoActionTask + OnExecute");
            AudioUpdaterAdapter.RequestAudioInfo();
            base.OnExecute();
        }

        void _audioUpdater_AudioInfoReceived(object sender, AudioInfoReceivedEventArgs e)
        {
            _audioInfo.value = e;
            EndAction(true);
        }

        void _audioUpdater_UpdateFailed(object sender, AudioUploadFailedEventArgs e)
        {
            _errorCode.value = e.Error;
            _audioInfo.value = null;
            EndAction(false);
        }
    }
}

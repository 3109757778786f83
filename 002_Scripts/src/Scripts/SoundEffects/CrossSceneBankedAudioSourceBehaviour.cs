using UnityEngine;

namespace Scripts.SoundEffects
{
    /// <summary>
    /// This behaviour calls DontDestroyOnLoad when it plays and Destroys itself when it finishes playing. 
    /// 
    /// This MUST be the only behaviour attached to the object with the audio source. The object with the 
    /// audio source will be destroyed, so whatever behaviours are on it will also be destroyed, unless 
    /// they have been marked with DontDestryOnLoad, which you shouldn't do if they are tied to the scene.
    /// </summary>
    public class CrossSceneBankedAudioSourceBehaviour : BankedAudioSourceBehaviour
    {
        #region Serialized Members
        [SerializeField, Header("ONLY AUDIO SOURCE SHOULD BE WITH THIS")]
        private string _note = "This uses DontDestroyOnLoad";
        #endregion //Serialized Members

        /// <summary>
        /// Stopping destroys the whole GameObject, so no further play is possible on it.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            Cleanup();
        }

        /// <summary>
        /// Every play request marks the object as surviving scene loads, including requests that
        /// end up ignored.
        /// </summary>
        protected override void StartPlaying(AudioClip clip)
        {
            base.StartPlaying(clip);
            DontDestroyOnLoad(gameObject);
            // Removing the handler before adding it keeps a single subscription across repeated
            // plays.
            Finished -= CrossSceneBankedAudioSourceBehaviour_Finished;
            Finished += CrossSceneBankedAudioSourceBehaviour_Finished;
        }

        void CrossSceneBankedAudioSourceBehaviour_Finished(object sender, AudioClipEventArgs e)
        {
            Cleanup();
        }

        private void Cleanup()
        {
            Finished -= CrossSceneBankedAudioSourceBehaviour_Finished;
            // Destroy takes effect at the end of the frame, so any Finished handlers still running
            // in this frame complete.
            Destroy(gameObject);
        }

    }
}

/*
 * Shows video on the RawImage of the same GameObject. At Start it asks the
 * VideoPlayerManagerBehaviour singleton to load _videoFileName from a platform data folder and, if
 * _playOnStart is set, runs PlayVideo. Each frame the manager reports through OnTextureUpdated
 * becomes the RawImage texture. A file name must be set before Start to take effect, because a
 * later change only updates the field and loads nothing.
 */
using System.Collections;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

using Utilities;

namespace Video.Player {
    [RequireComponent(typeof(RawImage))]
    class GraphicPlaybackVideoTextureBehaviour : MonoBehaviour {
        enum DataPath {
            TemporaryCachePath,
            StreamingAssetsPath
        }

        [SerializeField]
        string _videoFileName = "temp.mov";
        
        [SerializeField]
        bool _playOnStart = true;

        bool _isPlaying;

        [SerializeField]
        Texture2D _testTexture;

        [SerializeField]
        bool _shouldLoop;

        RawImage _rawImage;
        IVideoPlaybackManager _videoPlaybackManagerInstance;

        void Awake () {
            _rawImage = GetComponent<RawImage>();
        }

        void Start () {
            SetVideoFileName(_videoFileName);
            LoadVideo();
            if (_playOnStart) {
                StartCoroutine(PlayVideo());
            }
        }

        /// <summary>
        /// Fetches the singleton on first use; the path is GetDataPath() joined with the file name,
        /// for example streamingAssetsPath combined with temp.mov.
        /// </summary>
        void LoadVideo () {
            if (_videoPlaybackManagerInstance == null) {
                _videoPlaybackManagerInstance = SingletonBehaviour<VideoPlayerManagerBehaviour>.Instance;
            }
            _videoPlaybackManagerInstance.LoadVideo(Path.Combine(GetDataPath(), _videoFileName), _shouldLoop);
        }

        public void SetVideoFileName (string name) {
            _videoFileName = name;
        }

        /// <summary>
        /// Relies on LoadVideo, called from Start, having already set
        /// _videoPlaybackManagerInstance.
        /// </summary>
        public void StartPlayVideoCoroutine () {
            if (_videoPlaybackManagerInstance.IsPlaying()) {
                _videoPlaybackManagerInstance.Stop();
            }
            StartCoroutine(PlayVideo());
        }

        IEnumerator PlayVideo () {
            yield return new WaitForEndOfFrame();
            if (_videoPlaybackManagerInstance.IsVideoLoaded()) {
                // The handler is removed before it is added, so repeated plays keep a single
                // subscription until OnDestroy removes it.
                _videoPlaybackManagerInstance.OnTextureUpdated -= videoPlayerManager_OnTextureUpdated;
                _videoPlaybackManagerInstance.OnTextureUpdated += videoPlayerManager_OnTextureUpdated;
                _videoPlaybackManagerInstance.Play();
            }

            // Three more end-of-frame waits pass before the RawImage colour is set to white, so
            // any colour set on it in the scene stays until then.
            for (int i = 0; i < 3; i++) {
                yield return new WaitForEndOfFrame();
            }
            _rawImage.color = Color.white;
        }
       
        void OnDestroy () {
            if (_videoPlaybackManagerInstance != null) {
                _videoPlaybackManagerInstance.OnTextureUpdated -= videoPlayerManager_OnTextureUpdated;
            }
        }
        void videoPlayerManager_OnTextureUpdated (object sender, TextureUpdatedEvent e) {
            _rawImage.texture = e.Texture;
        }

        /// <summary>
        /// The macOS editor reads from TemporaryCachePathUtility.TemporaryCachePath; every other
        /// platform reads from StreamingAssets.
        /// </summary>
        string GetDataPath () {
            if (Application.platform == RuntimePlatform.OSXEditor) {
                return TemporaryCachePathUtility.TemporaryCachePath;
            } else
                return Application.streamingAssetsPath;
        }
    }
}

/*
 * Bridges Unity to a Java expansion-file (OBB) downloader. InitiateObbDownloading configures the
 * Java service with salt, public key and version codes. It then either loads the completion scene
 * at once, when the files are already delivered or in a debug build, or starts the Java download
 * service. While a download runs, Update polls static fields of the Java downloader marshaller
 * every frame and raises a C# event only when the total, progress, time remaining or speed
 * changes. When the marshaller reports IsFinished, it raises DownloaderFinished, calls a Java
 * startKillActivity method and loads the scene from a coroutine. The _nextLevelLoadCalled flag,
 * shared by all paths, stops polling once any path has committed to loading the scene.
 */
using System;
using System.Collections;
using UnityEngine;

namespace OBBDownloader
{
    /// <summary>
    /// Carries one float value read from the Java downloader; long fields are converted to float
    /// before they are stored here.
    /// </summary>
    public class OBBInfoUpdatedEventArgs : EventArgs
    {
        public float Data { get; set; }
    }

    public class AndroidOBBDownloaderBridgeBehaviour : MonoBehaviour
    {
        // .ObbDownloaderService Properties
        [SerializeField] private byte[] _salt;
        /// <summary>
        /// The salt above and this key are passed unchanged to the Java service's setSalt and
        /// setBase64PublicKey in InitializeService.
        /// </summary>
        [SerializeField] private string _base64PublicKey;
        /// <summary>
        /// When true, the main version code comes from
        /// AndroidBundleVersionCodeProvider.BundleVersionCode and _mainObbVersionCode is ignored.
        /// The patch code always comes from _patchObbVersionCode.
        /// </summary>
        [SerializeField] private bool _shouldUseBundleVersionProvider = true;
        [SerializeField] private int _mainObbVersionCode;
        [SerializeField] private int _patchObbVersionCode;

        /// <summary>
        /// Scene loaded on every completion path: files already delivered, a launch code of 0, or a
        /// finished download.
        /// </summary>
        [SerializeField] private string _levelToLoadOnComplete = "NewEntryPoint";

        /// <summary>
        /// Update does nothing until this is true, so polling never starts unless
        /// InitiateObbDownloading is called.
        /// </summary>
        private bool _obbDownloadingInitiated;

        /// <summary>
        /// Read from UnityPlayer.currentActivity and kept after the UnityPlayer class handle is
        /// disposed; it is released in OnDestroy.
        /// </summary>
        private AndroidJavaObject _currentActivity;

        private AndroidJavaClass _serviceClass;
        /// <summary>
        /// Assigned only in StartObbDownloader. Update may poll it only after that method ran and
        /// left _nextLevelLoadCalled false.
        /// </summary>
        private AndroidJavaClass _downloaderClientMarshall;

        /// <summary>
        /// Last values sent to listeners. Each Update method compares a new reading with these and
        /// raises its event only on a change, so a first reading of 0 for progress, time or speed
        /// raises nothing.
        /// </summary>
        private float _previousProgressTotal;
        private float _previousProgress;
        private float _previousTimeRemaining;
        private float _previousSpeed;

        /// <summary>
        /// Set as soon as any path commits to loading the scene. It stops Update's polling and
        /// keeps IsFinished from being handled twice.
        /// </summary>
        private bool _nextLevelLoadCalled;

        /// <summary>
        /// Raised from Update only when the matching reading changes. Within one frame
        /// ProgressTotalUpdated comes before ProgressUpdated, because UpdateProgress fetches the
        /// total first.
        /// </summary>
        public event EventHandler<OBBInfoUpdatedEventArgs> ProgressTotalUpdated;
        public event EventHandler<OBBInfoUpdatedEventArgs> ProgressUpdated;
        public event EventHandler<OBBInfoUpdatedEventArgs> TimeRemainingUpdated;
        public event EventHandler<OBBInfoUpdatedEventArgs> CurrentSpeedUpdated;

        /// <summary>
        /// Raised only when the Java service returns a nonzero launch code.
        /// </summary>
        public event EventHandler<EventArgs> DownloaderStarting;

        public event EventHandler<EventArgs> DownloaderFinished;

        public void InitiateObbDownloading()
        {
            _obbDownloadingInitiated = true;

            BeginObbDownloading();
        }

        private void BeginObbDownloading()
        {
            // The UnityPlayer class handle is needed only to read currentActivity, so it is
            // disposed at the end of this block.
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                _currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

				// InitializeService creates _serviceClass, so it must run before the
				// expansionFilesDelivered call below.
				InitializeService();

				// A debug build skips the delivery check and loads the scene as if the files were
				// present.
				if (_serviceClass.CallStatic<bool>("expansionFilesDelivered", _currentActivity) || Debug.isDebugBuild)
				{
					// The flag is set first because the marshaller is never created on this path,
					// and Update must not poll it.
					_nextLevelLoadCalled = true;

					// Always load first level
					Application.LoadLevel(_levelToLoadOnComplete);

					Debug.Log ("AndroidOBBDownloaderBridgeBehaviour + Expansion files delivered. No download necessary.");
				}
				else
				{
					Debug.Log ("AndroidOBBDownloaderBridgeBehaviour + Expansion files not delivered. Beginning download.");

					StartObbDownloader();
				}

			}
		}

        /// <summary>
        /// Pushes the configuration into static setters of the Java service class. Example: with
        /// the provider enabled and a bundle version code of 42, setMainVersionCode receives 42
        /// whatever _mainObbVersionCode holds.
        /// </summary>
        private void InitializeService()
        {
            _serviceClass = new AndroidJavaClass("com.ixdenodev.obbdownloader.ObbDownloaderService");

            // Initialize service with public key, salt, main version code, and patch version code.
            _serviceClass.CallStatic("setSalt", _salt);
            _serviceClass.CallStatic("setBase64PublicKey", _base64PublicKey);

            if (!_shouldUseBundleVersionProvider)
            {
                // Use Unity interface setting version code.
                _serviceClass.CallStatic("setMainVersionCode", _mainObbVersionCode);
            }
            else
            {
                // Use the bundle version code as the main version code.
                _serviceClass.CallStatic("setMainVersionCode", AndroidBundleVersionCodeProvider.BundleVersionCode);
                Debug.Log("ObbDownloader + Setting main version code to bundle version code: " + AndroidBundleVersionCodeProvider.BundleVersionCode);
            }

            _serviceClass.CallStatic("setPatchVersionCode", _patchObbVersionCode);
        }

        private void StartObbDownloader()
        {
            // Created before the service launches, so the handle exists by the time Update polls
            // its static fields.
            _downloaderClientMarshall = new AndroidJavaClass("com.ixdenodev.obbdownloader.DownloaderLibrarySrc.DownloaderClientMarshaller");

            using (AndroidJavaObject jarInitializer = new AndroidJavaObject("com.ixdenodev.obbdownloader.OBBInitializer"))
            {
                // The launch code picks the path: 0 loads the scene immediately, and any other
                // value is treated as a download in progress.
                int result = jarInitializer.Call<int>("StartOBBDownloaderService", _currentActivity, "com.unity3d.player.UnityPlayer");		// note getClass in Unity resolves as UnityPlayer

                Debug.Log("AndroidOBBDownloaderBridgeBehaviour + Started OBB Downloader Service with launch code: " + result);

                if (result == 0)
                {
                    // Not launching downloader...
                    _nextLevelLoadCalled = true;
                    Application.LoadLevel(_levelToLoadOnComplete);
                }
                else
                {
                    // Scene listeners, such as the camera clear-flag and object activator
                    // behaviours, switch to the download view on this event.
                    SendDownloaderStartingEvent();
                }
            }
        }

        private void SendDownloaderStartingEvent()
        {
            if (DownloaderStarting != null)
            {
                DownloaderStarting(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unity passes the focus state here, so the message is logged only when focus is lost.
        /// </summary>
        private void OnApplicationFocus(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                Debug.Log ("AndroidOBBDownloaderBridgeBehaviour + App backgrounded!");
            }
        }

        /// <summary>
        /// The order in each frame is progress (with total), time remaining, speed, then the
        /// finished check, so the final readings go out before DownloaderFinished.
        /// </summary>
        private void Update()
        {
            if (_obbDownloadingInitiated && !_nextLevelLoadCalled)
            {
                UpdateProgress();
                UpdateTimeRemaining();
                UpdateSpeed();

                // Check finished state and report back to subscribers
                if (_downloaderClientMarshall.GetStatic<bool>("IsFinished"))
                {
                    // Listeners hear about the finish in the same frame it is seen; the scene load
                    // itself waits on the coroutine.
                    SendDownloaderFinishedEvent();

                    Debug.Log("AndroidOBBDownloaderBridgeBehaviour + Downloader is finished.");

                    // Jump to first level on completion
                    _nextLevelLoadCalled = true;

                    // We can't load the level immediately. There needs to be time for the expansion asset
                    // files to be available.
                    StartCoroutine(CheckIfLevelExists());

                    // Called right after the coroutine is started; the coroutine keeps running on
                    // later frames.
                    using(AndroidJavaClass killActivityClass = new AndroidJavaClass("com.ixdenodev.killactivity.KillActivity"))
                    {
                        killActivityClass.CallStatic("startKillActivity", _currentActivity);
                    }
                }
            }
        }

        /// <summary>
        /// Every 0.2 seconds, tries to load the Resources asset named TestObject and loads the
        /// scene only once that returns non-null. Example: if the asset appears on the third check,
        /// the scene loads after about 0.6 seconds. While the asset stays missing, it keeps
        /// waiting.
        /// </summary>
        private IEnumerator CheckIfLevelExists()
        {
            bool levelExists = false;

            while (!levelExists)
            {
                yield return new WaitForSeconds(0.2f);

                Debug.Log("AndroidOBBDownloaderBridgeBehaviour + Checking resources for asset");

                if (Resources.Load("TestObject") != null)
                {
                    Debug.Log("AndroidOBBDownloaderBridgeBehaviour + Level exists!");
                    levelExists = true;
                }
                else
                {
                    Debug.Log("AndroidOBBDownloaderBridgeBehaviour + Asset not found");
                }
            }

            Application.LoadLevel(_levelToLoadOnComplete);
        }

        /// <summary>
        /// Unlike the time and speed checks, this one also requires a ProgressUpdated subscriber,
        /// because SendProgressUpdatedEvent invokes the delegate without a null check. With no
        /// subscriber, the cached value stays put.
        /// </summary>
        private void UpdateProgress()
        {
            UpdateProgressTotal();

            float currentProgress = _downloaderClientMarshall.GetStatic<long>("OverallProgress");

            if (!(currentProgress.NearlyEqual(_previousProgress)) && ProgressUpdated != null)
            {
                _previousProgress = currentProgress;
                SendProgressUpdatedEvent();
            }
        }

        private void UpdateTimeRemaining()
        {
            // Sent in whatever unit the Java field uses; the presentation behaviour divides it by
            // 1000 for display.
            float currentTimeRemaining = _downloaderClientMarshall.GetStatic<long>("TimeRemaining");

            if (!(currentTimeRemaining.NearlyEqual(_previousTimeRemaining)))
            {
                _previousTimeRemaining = currentTimeRemaining;
                SendTimeRemainingUpdatedEvent();
            }
        }

        private void UpdateSpeed()
        {
            // Read directly as float, unlike the long-valued progress and time fields.
            var currentSpeed = _downloaderClientMarshall.GetStatic<float>("CurrentSpeed");

            if (!(currentSpeed.NearlyEqual(_previousSpeed)))
            {
                _previousSpeed = currentSpeed;
                SendSpeedUpdatedEvent();
            }
        }

        private void SendProgressUpdatedEvent()
        {

            ProgressUpdated(this, new OBBInfoUpdatedEventArgs
                                  {
                                      Data = _previousProgress
                                  });
        }

        /// <summary>
        /// While the cached total is 0 or less, reads OverallTotal and raises ProgressTotalUpdated
        /// every frame. Once a positive total arrives, e.g. 52428800, it is cached and never read
        /// or sent again.
        /// </summary>
        private void UpdateProgressTotal()
        {
            if (_previousProgressTotal <= 0)
            {
                _previousProgressTotal = _downloaderClientMarshall.GetStatic<long>("OverallTotal");

                SendProgressTotalUpdatedEvent();
            }
        }

        private void SendProgressTotalUpdatedEvent()
        {
            if (ProgressTotalUpdated != null)
            {
                ProgressTotalUpdated(this, new OBBInfoUpdatedEventArgs
                                           {
                                               Data = _previousProgressTotal
                                           });
            }
        }

        private void SendTimeRemainingUpdatedEvent()
        {
            if (TimeRemainingUpdated != null)
            {
                TimeRemainingUpdated(this, new OBBInfoUpdatedEventArgs
                                           {
                                               Data = _previousTimeRemaining
                                           });
            }
        }

        private void SendSpeedUpdatedEvent()
        {
            if (CurrentSpeedUpdated != null)
            {
                CurrentSpeedUpdated(this, new OBBInfoUpdatedEventArgs
                                          {
                                              Data = _previousSpeed
                                          });
            }
        }

        private void SendDownloaderFinishedEvent()
        {
            if (DownloaderFinished != null)
            {
                DownloaderFinished(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Releases the Java handles from the download flow. Each may be null if its step never
        /// ran, for example the marshaller when no download started.
        /// </summary>
        private void OnDestroy()
        {
            if (_currentActivity != null)
            {
                _currentActivity.Dispose();
            }

            if (_serviceClass != null)
            {
                _serviceClass.Dispose();
            }

            if (_downloaderClientMarshall != null)
            {
                _downloaderClientMarshall.Dispose();
            }
        }
    }
}

using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace AssetCopier
{
    /// <summary>
    /// On Android, StreamingAssets stay packed in the app package, so native code cannot open them
    /// as files: on Start this copies the resource named _resourceName to persistent storage. On
    /// other platforms the file is used where it is and counts as copied at once.
    /// </summary>
    public class AndroidAssetCopierBehaviour : MonoBehaviour, IAndroidAssetCopier
    {
        [SerializeField]
        private string _resourceName;

        public event EventHandler<EventArgs> FilesFinishedCopying;

        public string ResourceName
        {
            get { return _resourceName; }
        }

        public bool FilesCopied { get; private set; }

        /// <summary>
        /// The path a file reader should open for a StreamingAssets-relative asset path.
        /// </summary>
        public string GetFileNameForAsset(string assetPath)
        {
            var folder = Application.platform == RuntimePlatform.Android ? Application.persistentDataPath : Application.streamingAssetsPath;
            return Path.Combine(folder, assetPath);
        }

        public IEnumerator WaitForFilesToBeCopied()
        {
            while (!FilesCopied)
            {
                yield return null;
            }
        }

        private void Start()
        {
            StartCoroutine(CopyFiles());
        }

        private IEnumerator CopyFiles()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                var packed = new WWW(Path.Combine(Application.streamingAssetsPath, _resourceName));
                yield return packed;
                if (string.IsNullOrEmpty(packed.error))
                {
                    var target = GetFileNameForAsset(_resourceName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.WriteAllBytes(target, packed.bytes);
                }
                else
                {
                    Debug.LogError("AndroidAssetCopierBehaviour + Unable to copy " + _resourceName + ": " + packed.error);
                }
            }

            // Set even after a failed copy, so nothing waits forever; the error has been logged.
            FilesCopied = true;
            if (FilesFinishedCopying != null)
            {
                FilesFinishedCopying(this, EventArgs.Empty);
            }
        }
    }
}

/*
 * Contract for copying a resource's asset files; callers can check FilesCopied, yield on
 * WaitForFilesToBeCopied as a coroutine, or subscribe to FilesFinishedCopying.
 */
using System;
using System.Collections;

namespace AssetCopier
{
    public interface IAndroidAssetCopier
    {
        event EventHandler<EventArgs> FilesFinishedCopying;

        string ResourceName { get; }

        bool FilesCopied { get; }

        string GetFileNameForAsset(string assetPath);

        IEnumerator WaitForFilesToBeCopied();

    }
}

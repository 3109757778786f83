/*
 * Defines the event payloads that the audio upload code raises for single-file progress,
 * multi-file progress, audio info replies and upload failures; each sets its values once, in its
 * constructor.
 */
using System;

namespace Sytavan
{
  [Serializable]
  public sealed class AudioProgressUpdatedEventArgs : EventArgs
  {
    public AudioProgressUpdatedEventArgs(float progress)
    {
      Progress = progress;
    }

    public float Progress { get; private set; }
  }

  [Serializable]
  public sealed class AudioAdvancedProgressUpdatedEventArgs : EventArgs
  {
    public AudioAdvancedProgressUpdatedEventArgs(
      float progress,
      int totalFiles,
      int currentFile,
      float currentProgress)
    {
      Progress = progress;
      TotalFiles = totalFiles;
      CurrentFile = currentFile;
      CurrentProgress = currentProgress;
    }

    /// <summary>
    /// Overall progress parsed from the progress key; CurrentProgress is the current file's own
    /// progress, or 0 when that value did not parse.
    /// </summary>
    public float Progress { get; private set; }
    public float CurrentProgress { get; private set; }
    public int TotalFiles { get; private set; }
    public int CurrentFile { get; private set; }
  }

  [Serializable]
  public sealed class AudioInfoReceivedEventArgs : EventArgs
  {
    /// <summary>
    /// Locked and Complete are true when their sistr value is "1"; Revision is parsed as an
    /// integer.
    /// </summary>
    public AudioInfoReceivedEventArgs(bool locked, string language, int revision, bool complete)
    {
      Locked = locked;
      Language = language;
      Revision = revision;
      Complete = complete;
    }

    public bool Locked { get; private set; }
    public string Language { get; private set; }
    public int Revision { get; private set; }
    public bool Complete { get; private set; }
  }

  [Serializable]
  public sealed class AudioUploadFailedEventArgs : EventArgs
  {
    public AudioUploadFailedEventArgs(int error)
    {
      Error = error;
    }

    /// <summary>
    /// The integer parsed from the code key of the aufail sistr.
    /// </summary>
    public int Error { get; private set; }
  }
}

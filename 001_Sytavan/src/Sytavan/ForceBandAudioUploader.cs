/*
 * Uploads a batch of audio files to a ForceBandToy one at a time, driven by a comma-separated
 * manifest. UploadManifestPatch creates a native upload manager, parses the manifest into bin-file
 * paths and destination sectors, and sends the first entry. Each audone reply carrying this
 * manager's id advances to the next entry until all entries are sent. Progress is scaled across
 * the entries, and either a failure or the final completion destroys the manager and clears the
 * busy flag, so each uploader runs one batch at a time.
 */
using Sytavan;
using Sytavan.Bridge;
using Sytavan.Debug;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Sytavan
{
  public class ForceBandAudioUploader
  {
    #region Properties

    private ForceBandToy _fb;
    /// <summary>
    /// The id returned by createupman. A value of 0 or less means no manager is live, and replies
    /// are accepted only when their auid equals it.
    /// </summary>
    private int _audioUploaderId;
    /// <summary>
    /// True from the start of UploadManifestPatch until UploadComplete or UploadFail runs; a second
    /// start while it is true is refused.
    /// </summary>
    private bool _busy;
    private IList<ManifestEntry> _entries;
    /// <summary>
    /// The index of the entry in flight, which is also the number of entries already finished, as
    /// used by UploadProgress.
    /// </summary>
    private int _entryIndex;

    #endregion
    #region Class Lifecycle
    
    public ForceBandAudioUploader(ForceBandToy fb)
    {
      _fb = fb;
    }
    
    #endregion
    #region Implementation

    public void UploadManifestPatch(string manifestPath, string binFolderPath)
    {
      if (_busy)
      {
        DLog.Error("Can't start audio upload process, this uploader is busy.");
        return;
      }
      
      _busy = true;

      // Remove then add, so repeated uploads do not stack handlers.
      NativeBridge.ReceivedSistr -= NativeBridge_ReceivedSistr;
      NativeBridge.ReceivedSistr += NativeBridge_ReceivedSistr;

      // A failed create raises the failure event and stops the upload.
      CreateUploader();
      // _busy has already been cleared by UploadFail inside CreateUploader.
      if (_audioUploaderId <= 0)
      {
        return;
      }

      try
      {
        // A read exception or a parse exception, such as a non-numeric sector, is logged and then
        // reported as ManifestFormatError.
        var manifestText = File.ReadAllText(manifestPath);
        _entries = ParseManifest(manifestText, binFolderPath);
      }
      catch (Exception e)
      {
        DLog.Error("Could not read audio upload manifest: " + e.Message);
        _entries = null;
      }
      
      if (_entries == null || _entries.Count == 0)
      {
        UploadFail(ErrorCode.ManifestFormatError);
        return;
      }
      
      _entryIndex = 0;
      SendEntry();
    }

    const string ManifestHeaderFilename = "Filename";
    const string ManifestHeaderDestinationSector = "Starting Sector";

    /// <summary>
    /// The first line must hold comma-separated titles that include Filename and Starting Sector,
    /// in any order; each later line with the same number of fields becomes an entry. For example,
    /// titles "Filename,Starting Sector" and the line "hello.wav,12" give binFolderPath/hello.bin
    /// at sector 12. A trailing blank line has one field and is skipped with a warning when there
    /// are two or more titles.
    /// </summary>
    static IList<ManifestEntry> ParseManifest(string manifestText, string binFolderPath)
    {
      // Split into lines
      var manifestLines = manifestText.Split('\n');
      
      // Minimal sanity checks
      int filenameIndex = -1;
      int destinationSectorIndex = -1;

      // Check for at least a title line to search
      if (manifestLines.Length < 1)
      {
        DLog.Error("Provided manifest has no title line.");
        return null;
      }

      var firstLine = manifestLines[0];
      var titles = firstLine.Split(',');
      for (int i = 0; i < titles.Length; i++)
      {
        var title = titles[i].Trim();
          // Titles are compared after trimming surrounding whitespace, including a "\r" from CRLF
          // line endings.
          if (title == ManifestHeaderFilename)
          {
            filenameIndex = i;
          }
          else if (title == ManifestHeaderDestinationSector)
          {
            destinationSectorIndex = i;
          }
      }

      // We should have set each index at least once
      if ((filenameIndex == -1) || (destinationSectorIndex == -1))
      {
        DLog.Error("Could not find the filename or destination sector indices from the title line");
        return null;
      }

      var entries = new List<ManifestEntry>();

      for (int i = 1; i < manifestLines.Length; i++)
      {
        string currentLine = manifestLines[i];        
        string[] values = currentLine.Split(',');

        // Ignore lines that don't match the right format
        if (values.Length != titles.Length)
        {
          DLog.Warn("Manifest line is not formatted to the title line, skipping: " + currentLine);
          continue;
        }

        string fileName = values[filenameIndex];
        // int.Parse accepts surrounding whitespace, so a trailing "\r" from CRLF line endings does
        // not break the sector value.
        int destinationSector = int.Parse(values[destinationSectorIndex]);
        
        // Convert from .wav to .bin
        string binFilename = fileName.Split('.')[0] + ".bin";

        string path = Path.Combine(binFolderPath, binFilename);
        // Sector values are expected to fit the ushort range of 0 to 65535.
        var entry = new ManifestEntry(path, (ushort)destinationSector);
        entries.Add(entry);
      }

      return entries;
    }

    /// <summary>
    /// Sends the current entry through the toy; the reply with the same auid either advances or
    /// fails the batch.
    /// </summary>
    void SendEntry()
    {
      var entry = _entries[_entryIndex];
      
      var data = new Dictionary<string, string>
      {
        {"auid", _audioUploaderId.ToString()},
        {"path", entry.Path},
        {"destsec", entry.DestinationSector.ToString()}
      };

      var sistr = SistrFactory.MakeSistr('x', "au", data);
      _fb.SendSistr(sistr);
    }

    void NativeBridge_ReceivedSistr(object sender, ReceivedSistrEventArgs e)
    {
      // Only 'x' sistrs whose auid equals this uploader's id get past these checks, so replies for
      // other managers are ignored.
      if (e.Sistr.Type != 'x')
      {
        return;
      }
      
      var sistr = e.Sistr;
      var data = e.Sistr.DataDictionary;
      
      if (!data.ContainsKey("auid") || (int.Parse(data["auid"]) != _audioUploaderId))
      {
        return;
      }
      
      switch (sistr.Name)
      {
        case "audone": HandleFileComplete(); break;
        // The native code from the code key is passed on as the internal error code.
        case "aufail": UploadFail(ErrorCode.InternalError, int.Parse(data["code"])); break;
        case "auprog": UploadProgress(float.Parse(data["progress"], CultureInfo.InvariantCulture)); break;
      }
    }
    
    /// <summary>
    /// Busy is cleared and the manager destroyed before the listeners run, so a handler can start a
    /// new upload straight away.
    /// </summary>
    void UploadComplete()
    {
      _busy = false;
      DestroyUploader();

      if (AudioUploadComplete == null)
      {
        DLog.Warn("Audio upload complete, but no one is listening to the completed event!");
        return;
      }
      
      AudioUploadComplete(this, EventArgs.Empty);
    }
    
    void UploadFail(ErrorCode code, int internalErrorCode = 0)
    {
      _busy = false;
      DestroyUploader();
      
      if (AudioUploadError == null)
      {
        DLog.Warn("Audio upload failed with code {0}, but no one is listening to the failure event!", code);
        return;
      }
      
      AudioUploadError(this, new AudioUploadErrorEventArgs(code, internalErrorCode));
    }
    
    void UploadProgress(float progress)
    {
      // Finished entries count as whole units plus the current fraction, e.g. entry index 1 of 4
      // at 0.5 gives (1 + 0.5) / 4 = 0.375.
      float totalProgress = (_entryIndex + progress) / _entries.Count;
      
      if (AudioUploadProgress == null)
      {
        return;
      }
      
      AudioUploadProgress(this, new AudioUploadProgressEventArgs(totalProgress));
    }
    
    void CreateUploader()
    {
      var setData = SistrFactory.MakeSistr('x', "createupman");
      _audioUploaderId = _fb.SendSistr(setData);
      
      // Any SendSistr result of 0 or less counts as a failed create.
      if (_audioUploaderId <= 0)
      {
        DLog.Error("Could not make audio uploader, error: " + _audioUploaderId);
        UploadFail(ErrorCode.CreateAudioUploaderFailed, 0);
        return;
      }
    }
    
    void DestroyUploader()
    {
      if (_audioUploaderId <= 0)
      {
        // Nothing to destroy
        return;
      }

      var setData = new Dictionary<string, string>
      { 
        { "auid", _audioUploaderId.ToString() }
      };
      
      var sistr = SistrFactory.MakeSistr('x', "destroyupman", setData);
      
      // Cleared before sending, so from here on replies carrying the old id are ignored.
      _audioUploaderId = 0;
      _fb.SendSistr(sistr);
    }
    
    void HandleFileComplete()
    {
      // Advances first; once the index reaches the entry count, the batch is finished.
      _entryIndex += 1;
      
      if (_entryIndex >= _entries.Count)
      {
        UploadComplete();
      }
      else
      {
        SendEntry();
      }
    }
    #endregion
    #region Public Events
    
    public event EventHandler<AudioUploadProgressEventArgs> AudioUploadProgress;
    public event EventHandler<AudioUploadErrorEventArgs> AudioUploadError;
    public event EventHandler<EventArgs> AudioUploadComplete;

    #endregion
    #region Public Members
    
    private class ManifestEntry
    {
      public ManifestEntry(string path, ushort destinationSector)
      {
        Path = path;
        DestinationSector = destinationSector;
      }

      public string Path { get; private set; }
      public ushort DestinationSector { get; private set; }
    }

    /// <summary>
    /// Reported in AudioUploadErrorEventArgs. Only InternalError carries a native code; the other
    /// two pass 0.
    /// </summary>
    public enum ErrorCode
    {
      CreateAudioUploaderFailed = 0,
      InternalError = 1,
      ManifestFormatError = 2,
    }

    #endregion
  }

  [Serializable]
  public sealed class AudioUploadProgressEventArgs : EventArgs
  {
    public AudioUploadProgressEventArgs(float progress)
    {
      Progress = progress;
    }

    /// <summary>
    /// The overall batch progress computed by UploadProgress.
    /// </summary>
    public float Progress { get; private set; }
  }
  
  [Serializable]
  public sealed class AudioUploadErrorEventArgs : EventArgs
  {
    public AudioUploadErrorEventArgs(ForceBandAudioUploader.ErrorCode errorCode, int internalErrorCode)
    {
      ErrorCode = errorCode;
      InternalErrorCode = internalErrorCode;
    }

    public ForceBandAudioUploader.ErrorCode ErrorCode { get; private set; }
    public int InternalErrorCode { get; private set; }
  }
}

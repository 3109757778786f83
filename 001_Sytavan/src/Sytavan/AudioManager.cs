/*
 * Wraps a native audio upload manager for one toy. Public calls create the manager on demand with
 * a createupman sistr, store the returned id, and send requests tagged with that id. Replies come
 * back as bridge sistrs and are turned into progress, info, completion and failure events.
 * Finished, failed, info-done and Bluetooth-off replies destroy the manager, so the next call
 * creates a fresh one. Dispose detaches from the bridge and destroys any live manager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sytavan.Bridge;

namespace Sytavan
{
  public class AudioManager : IDisposable
  {
    private Toy _toy;
    /// <summary>
    /// A negative value means no manager is live; createUploader and destroyUploader use it as
    /// their guard, so repeated calls send only one create or destroy.
    /// </summary>
    private int _audioUploaderId = -1;

    public AudioManager(Toy toy)
    {
      // The bridge handler stays subscribed for the lifetime of the object; only Dispose removes
      // it.
      NativeBridge.Init();
      NativeBridge.ReceivedSistr += NativeBridge_ReceivedSistr;
      _toy = toy;
    }

    #region Public Events

    public event EventHandler<AudioProgressUpdatedEventArgs> AudioProgressUpdated;
    public event EventHandler<AudioAdvancedProgressUpdatedEventArgs> AudioAdvancedProgressUpdated;
    public event EventHandler<AudioInfoReceivedEventArgs> AudioInfoReceived;
    public event EventHandler<AudioUploadFailedEventArgs> AudioUploadFailed;
    public event EventHandler<EventArgs> AudioUploadComplete;

    #endregion

    #region Class Interface

    public void Dispose()
    {
      NativeBridge.ReceivedSistr -= NativeBridge_ReceivedSistr;
      destroyUploader();
    }

    private void createUploader()
    {
      if (_audioUploaderId < 0)
      {
        // The id is whatever SendSistr returns; a negative result leaves the manager uncreated, so
        // the next call tries again.
        _audioUploaderId = sendSistr(SistrFactory.MakeSistr('x', "createupman"));
      }
    }

    private void destroyUploader()
    {
      if (_audioUploaderId >= 0)
      {
        var setData = new Dictionary<string, string>();
        setData.Add("auid", _audioUploaderId.ToString());
        sendSistr(SistrFactory.MakeSistr('x', "destroyupman", setData));
        // Resetting to -1 lets the next getInfo or uploadManifest create a new manager.
        _audioUploaderId = -1;
      }
    }

    private int sendSistr(string sistr)
    {
      return NativeBridge.SendSistr(_toy.NativeToy, sistr);
    }

    private void NativeBridge_ReceivedSistr(object sender, ReceivedSistrEventArgs e)
    {
      // Replies are matched by name alone; the auid they carry is not compared.
      switch (e.Sistr.Name)
      {
        case "auprog":
          if (AudioProgressUpdated != null)
          {
            AudioProgressUpdated(this, new AudioProgressUpdatedEventArgs(float.Parse(e.Sistr.DataDictionary["progress"], CultureInfo.InvariantCulture)));
          }
          break;

        case "auadvancedprog":
          if (AudioAdvancedProgressUpdated != null)
          {
            var progress = float.Parse(e.Sistr.DataDictionary["progress"], CultureInfo.InvariantCulture);
            var totalFiles = int.Parse(e.Sistr.DataDictionary["files"]);
            var currentFile = int.Parse(e.Sistr.DataDictionary["currentfile"]);
            float currentProgress;
            // currentfileprogress falls back to 0 if it does not parse, while the other fields use
            // Parse. Thousands separators are allowed, e.g. "1,234.5" reads as 1234.5.
            if (!float.TryParse(e.Sistr.DataDictionary["currentfileprogress"], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out currentProgress))
            {
              currentProgress = 0f;
            }
            AudioAdvancedProgressUpdated(this, new AudioAdvancedProgressUpdatedEventArgs(progress, totalFiles, currentFile, currentProgress));
          }
          break;

        case "audone":
          if (AudioUploadComplete != null)
          {
            AudioUploadComplete(this, EventArgs.Empty);
          }

          // The manager is destroyed only after the listeners have run.
          destroyUploader();
          break;

        case "aufail":
          if (AudioUploadFailed != null)
          {
            AudioUploadFailed(this, new AudioUploadFailedEventArgs(int.Parse(e.Sistr.DataDictionary["code"])));
          }

          destroyUploader();
          break;
        
        case "auinfodone":
          if (AudioInfoReceived != null)
          {
            AudioInfoReceived(this, new AudioInfoReceivedEventArgs(e.Sistr.DataDictionary["locked"] == "1", e.Sistr.DataDictionary["lang"], int.Parse(e.Sistr.DataDictionary["rev"]), e.Sistr.DataDictionary["complete"] == "1"));
          }

          destroyUploader();
          break;
        
        case "getbthstate":
          // Any other state leaves the manager alone.
          if (e.Sistr.DataDictionary["state"] == "off")
          {
            // If the upload manager is alive, destroy it!
            destroyUploader();
          }
          break;
      }
    }

    /// <summary>
    /// Returns the SendSistr result for the auinfo request; the reply arrives later as auinfodone.
    /// </summary>
    public int getInfo()
    {
      createUploader();

      var setData = new Dictionary<string, string>();
      setData.Add("auid", _audioUploaderId.ToString());
      return sendSistr(SistrFactory.MakeSistr('x', "auinfo", setData));
    }

    public int uploadManifest(string manifestPath, string filter, AudioLanguage language, int revision, bool complete)
    {
      createUploader();

      var setData = new Dictionary<string, string>();
      setData.Add("auid", _audioUploaderId.ToString());
      setData.Add("path", manifestPath);
      setData.Add("filter", filter);
      // The language is sent as its enum's integer value, and complete as "1" or "0", the same
      // flags that are read back from auinfodone.
      setData.Add("lang", ((int)language).ToString());
      setData.Add("rev", revision.ToString());
      setData.Add("complete", complete ? "1" : "0");
      return sendSistr(SistrFactory.MakeSistr('x', "austartupload", setData));
    }

    #endregion
  }
}

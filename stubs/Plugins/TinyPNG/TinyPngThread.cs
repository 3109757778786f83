// Stand-in for the TinyPNG plug-in's TinyPngThread, which compresses a PNG file on a worker
// thread and reports back on the main thread. The real plug-in sends the image to a web
// service; this stand-in calls no service and ignores the key. It compresses locally and
// losslessly: the image data is inflated and deflated again at the smallest setting (see
// PngRecompressor). ProcessData then Finish are raised from Update once the work is done.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace BrainBit.TinyPNG
{
    public class TinyPngThread : MonoBehaviour
    {
        private readonly object _lock = new object();
        private Thread _worker;
        private bool _done;
        private string _error;
        private byte[] _result = new byte[0];
        private int _originalLength;

        /// <summary>Raised on the main thread when the result is ready (empty after a failure).</summary>
        public event TinyPNGThreadCallback ProcessData;

        /// <summary>Raised on the main thread after ProcessData.</summary>
        public event TinyPNGThreadCallback Finish;

        /// <summary>Name given to the worker thread.</summary>
        public string Name { get; set; }

        /// <summary>When true, the start and the outcome of each job are logged.</summary>
        public bool Logging { get; set; }

        /// <summary>The compressed file's bytes; empty until a job succeeds.</summary>
        public byte[] ResultBytes
        {
            get { lock (_lock) { return _result; } }
        }

        /// <summary>
        /// Starts compressing the PNG file at path on a worker thread. A second call while a job
        /// runs is ignored with a warning.
        /// </summary>
        public void Compress(string apiKey, string path)
        {
            if (_worker != null)
            {
                Debug.LogWarning("TinyPngThread: a compression is already running");
                return;
            }

            if (Logging)
            {
                Debug.Log("TinyPngThread " + Name + ": compressing " + path);
            }

            _done = false;
            _worker = new Thread(() => Work(path));
            _worker.IsBackground = true;
            if (!string.IsNullOrEmpty(Name))
            {
                _worker.Name = Name;
            }

            _worker.Start();
        }

        private void Work(string path)
        {
            byte[] result = new byte[0];
            string error = null;
            int originalLength = 0;
            try
            {
                var original = File.ReadAllBytes(path);
                originalLength = original.Length;
                result = PngRecompressor.Recompress(original);
            }
            catch (Exception e)
            {
                error = e.Message;
                result = new byte[0];
            }

            lock (_lock)
            {
                _result = result;
                _error = error;
                _originalLength = originalLength;
                _done = true;
            }
        }

        private void Update()
        {
            string error;
            int originalLength;
            lock (_lock)
            {
                if (!_done)
                {
                    return;
                }

                _done = false;
                error = _error;
                originalLength = _originalLength;
            }

            _worker = null;
            if (error != null)
            {
                Debug.LogError("TinyPngThread " + Name + ": compression failed: " + error);
            }
            else if (Logging)
            {
                Debug.Log("TinyPngThread " + Name + ": " + originalLength + " bytes became " + ResultBytes.Length);
            }

            var processData = ProcessData;
            if (processData != null)
            {
                processData(this);
            }

            var finish = Finish;
            if (finish != null)
            {
                finish(this);
            }
        }
    }
}

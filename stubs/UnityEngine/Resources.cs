// Stand-in for the engine's Resources and TextAsset: assets are the files under Assets/Resources of
// the checkout (EngineHost.SetPaths can point elsewhere), found by path without extension. A text
// file loads as a TextAsset, a PNG image as a Texture2D, a WAV file as an AudioClip of its length;
// another type is made blank, named after its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loaded assets are cached per file and requested type, so loading the same file as the same
    /// type again returns the same object until UnloadAsset or Clear drops it. A load that names no
    /// type gives only a TextAsset or a Texture2D.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            _bytes = System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(_bytes); }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = FindFile(path);
            return file == null ? null : LoadFile(file, systemTypeInstance);
        }

        /// <summary>Every asset of the type in the folder (or the single file) at the path.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            var files = Directory.Exists(folder)
                ? Directory.GetFiles(folder).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                : new[] { FindFile(path) }.Where(f => f != null);
            return files.Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in Loaded.Where(p => p.Value == assetToUnload).ToList())
            {
                Loaded.Remove(pair.Key);
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The engine frees assets that nothing references; this stub unloads nothing and
            // returns an operation that has already finished.
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        internal static void Clear()
        {
            Loaded.Clear();
        }

        private static string Root
        {
            get { return Path.Combine(EngineHost.DataPath, "Resources"); }
        }

        private static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }

            return Directory.GetFiles(folder, Path.GetFileName(full) + ".*")
                .Where(f => !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
        }

        /// <summary>
        /// A WAV file as a clip: its length comes from the header's format and data size. Null for a
        /// file without sound data (a blank placeholder).
        /// </summary>
        private static AudioClip WavClip(string file)
        {
            var data = File.ReadAllBytes(file);
            int channels = 1, rate = 0, bits = 16, samples = 0;
            for (var at = 12; at + 8 <= data.Length;)
            {
                var id = System.Text.Encoding.ASCII.GetString(data, at, 4);
                var size = BitConverter.ToInt32(data, at + 4);
                if (size < 0)
                {
                    break;
                }

                if (id == "fmt " && size >= 16 && at + 24 <= data.Length)
                {
                    channels = BitConverter.ToInt16(data, at + 10);
                    rate = BitConverter.ToInt32(data, at + 12);
                    bits = BitConverter.ToInt16(data, at + 22);
                }
                else if (id == "data")
                {
                    samples = size / Math.Max(1, channels * bits / 8);
                }

                at += 8 + size + (size & 1);
            }

            return samples > 0 && channels > 0 && rate > 0 ? AudioClip.Create(Path.GetFileNameWithoutExtension(file), samples, channels, rate, false) : null;
        }

        private static Object LoadFile(string file, Type type)
        {
            // An untyped load gives an image file as the texture it is.
            if (type == typeof(Object) && (file.EndsWith(".png") || file.EndsWith(".jpg")))
            {
                type = typeof(Texture2D);
            }

            var key = file + "|" + type.FullName;
            Object asset;
            if (Loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }

            // An untyped load of any file other than a PNG or JPG gives a TextAsset here,
            // including a WAV file, where the engine would give the asset's own type.
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (type == typeof(Texture2D))
            {
                var texture = new Texture2D(1, 1);
                texture.LoadImage(File.ReadAllBytes(file));
                asset = texture;
            }
            else if (type == typeof(AudioClip) && file.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
            {
                asset = WavClip(file) ?? (Object)Activator.CreateInstance(type, true);
            }
            else if (type.IsAbstract)
            {
                return null;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }

            asset.name = Path.GetFileNameWithoutExtension(file);
            Loaded[key] = asset;
            return asset;
        }
    }
}

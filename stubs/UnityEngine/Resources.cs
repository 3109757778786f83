// Stand-in for the engine's Resources and TextAsset: assets are the files under Assets/Resources of
// the checkout (EngineHost.SetPaths can point elsewhere), found by path without extension. A text
// file loads as a TextAsset; another type is made blank, named after its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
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

        private static Object LoadFile(string file, Type type)
        {
            var key = file + "|" + type.FullName;
            Object asset;
            if (Loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }

            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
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

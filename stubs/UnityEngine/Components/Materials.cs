// Stand-in for the engine's Shader and Material: a shader is a named object, a material holds its
// properties (colours, floats, textures and texture offsets) by name or property id.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> PropertyIds = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();

        private Shader(string shaderName)
        {
            name = shaderName;
        }

        /// <summary>The same name always gives the same id; ids stay valid across engine resets.</summary>
        public static int PropertyToID(string name)
        {
            lock (PropertyIds)
            {
                int id;
                if (!PropertyIds.TryGetValue(name, out id))
                {
                    id = PropertyIds.Count + 1;
                    PropertyIds[name] = id;
                }

                return id;
            }
        }

        /// <summary>Each name gives one shader object, made on first look-up.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            lock (Shaders)
            {
                Shader shader;
                if (!Shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader(name);
                    Shaders[name] = shader;
                }

                return shader;
            }
        }
    }

    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private static readonly int MainTexId = Shader.PropertyToID("_MainTex");

        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, Texture> _textures = new Dictionary<int, Texture>();
        private readonly Dictionary<int, Vector2> _offsets = new Dictionary<int, Vector2>();

        private readonly Shader _shader;

        public Material(Shader shader)
        {
            _shader = shader;
            name = string.Empty;
        }

        /// <summary>A copy of the source's shader and properties, with the source's name.</summary>
        internal Material(Material source)
        {
            _shader = source._shader;
            name = source.name;
            CopyFrom(source);
        }

        /// <summary>The renderer this material is the per-renderer copy of, if any.</summary>
        internal Renderer InstanceOwner;

        /// <summary>The "_Color" property; white until set, as the engine's shaders default it.</summary>
        public Color color
        {
            get { return GetColor(ColorId); }
            set { SetColor(ColorId, value); }
        }

        public Texture mainTexture
        {
            get
            {
                Texture value;
                return _textures.TryGetValue(MainTexId, out value) ? value : null;
            }
            set { _textures[MainTexId] = value; }
        }

        public Vector2 mainTextureOffset
        {
            get
            {
                Vector2 value;
                return _offsets.TryGetValue(MainTexId, out value) ? value : Vector2.zero;
            }
            set { _offsets[MainTexId] = value; }
        }

        public void SetColor(int nameID, Color value)
        {
            _colors[nameID] = value;
        }

        public Color GetColor(int nameID)
        {
            Color value;
            if (_colors.TryGetValue(nameID, out value))
            {
                return value;
            }

            return nameID == ColorId ? Color.white : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            _floats[nameID] = value;
        }

        public float GetFloat(string name)
        {
            return GetFloat(Shader.PropertyToID(name));
        }

        public float GetFloat(int nameID)
        {
            float value;
            return _floats.TryGetValue(nameID, out value) ? value : 0f;
        }

        public void SetTexture(int nameID, Texture value)
        {
            _textures[nameID] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[Shader.PropertyToID(name)] = value;
        }

        /// <summary>Instantiate gives a material with its own property tables.</summary>
        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        private void CopyFrom(Material source)
        {
            foreach (var pair in source._colors)
            {
                _colors[pair.Key] = pair.Value;
            }

            foreach (var pair in source._floats)
            {
                _floats[pair.Key] = pair.Value;
            }

            foreach (var pair in source._textures)
            {
                _textures[pair.Key] = pair.Value;
            }

            foreach (var pair in source._offsets)
            {
                _offsets[pair.Key] = pair.Value;
            }
        }
    }
}

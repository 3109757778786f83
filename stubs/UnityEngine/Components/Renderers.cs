// Stand-in for the engine's renderers and meshes: Renderer (materials, with the engine's copy on
// first access of .material/.materials, enabled, world bounds), MeshRenderer, SpriteRenderer,
// LineRenderer, MeshFilter, Mesh and TextMesh (text laid out in a fixed-advance font to give its
// renderer bounds). Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];

        public bool enabled { get; set; } = true;

        /// <summary>The first material; the first read makes it this renderer's own copy.</summary>
        public Material material
        {
            get
            {
                if (_sharedMaterials.Length == 0)
                {
                    return null;
                }

                MakeInstance(0);
                return _sharedMaterials[0];
            }
            set { SetFirst(value); }
        }

        /// <summary>Every material; reading makes each this renderer's own copy.</summary>
        public Material[] materials
        {
            get
            {
                for (var i = 0; i < _sharedMaterials.Length; i++)
                {
                    MakeInstance(i);
                }

                return (Material[])_sharedMaterials.Clone();
            }
            set { SetAll(value); }
        }

        /// <summary>World-space box around what the renderer shows.</summary>
        public virtual Bounds bounds
        {
            get
            {
                var meshFilter = GetComponent<MeshFilter>();
                var mesh = meshFilter != null ? meshFilter.sharedMesh : null;
                var textMesh = GetComponent<TextMesh>();
                if (textMesh != null)
                {
                    return WorldBounds(transform, textMesh.LocalBounds());
                }

                return mesh != null ? WorldBounds(transform, mesh.bounds) : new Bounds(transform.position, Vector3.zero);
            }
        }

        /// <summary>The box around a local box's eight corners once moved into world space.</summary>
        internal static Bounds WorldBounds(Transform transform, Bounds local)
        {
            var matrix = transform.localToWorldMatrix;
            var min = local.min;
            var max = local.max;
            var world = new Bounds(matrix.MultiplyPoint3x4(min), Vector3.zero);
            for (var i = 1; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
                world.Encapsulate(matrix.MultiplyPoint3x4(corner));
            }

            return world;
        }

        private void MakeInstance(int index)
        {
            var source = _sharedMaterials[index];
            if (source == null || ReferenceEquals(source.InstanceOwner, this))
            {
                return;
            }

            _sharedMaterials[index] = new Material(source) { name = source.name + " (Instance)", InstanceOwner = this };
        }

        /// <summary>
        /// An assigned material is used as given; as in the engine, only the copy a later read
        /// makes belongs to this renderer alone.
        /// </summary>
        private void SetFirst(Material value)
        {
            if (_sharedMaterials.Length == 0)
            {
                _sharedMaterials = new Material[1];
            }

            _sharedMaterials[0] = value;
        }

        private void SetAll(Material[] value)
        {
            _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Color _color = Color.white;

        public Sprite sprite { get; set; }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        internal float StartWidth = 1f;
        internal float EndWidth = 1f;
        internal Color StartColor = Color.white;
        internal Color EndColor = Color.white;

        public void SetVertexCount(int count)
        {
            Array.Resize(ref _positions, Math.Max(0, count));
        }

        public void SetWidth(float start, float end)
        {
            StartWidth = start;
            EndWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            StartColor = start;
            EndColor = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= _positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }

            _positions[index] = position;
        }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];

        public Mesh()
        {
            name = string.Empty;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set
            {
                _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        /// <summary>Local-space box around the vertices, kept up to date when they are set.</summary>
        public Bounds bounds { get; private set; }

        internal override Object CloneAsset()
        {
            return new Mesh { vertices = _vertices };
        }

        private void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }

            var box = new Bounds(_vertices[0], Vector3.zero);
            foreach (var vertex in _vertices)
            {
                box.Encapsulate(vertex);
            }

            bounds = box;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh _sharedMesh;
        private bool _ownsMesh;

        public Mesh sharedMesh
        {
            get { return _sharedMesh; }
            set
            {
                _sharedMesh = value;
                _ownsMesh = false;
            }
        }

        /// <summary>As the engine does, the first read copies a shared mesh for this filter alone.</summary>
        public Mesh mesh
        {
            get
            {
                if (_sharedMesh == null)
                {
                    _sharedMesh = new Mesh();
                    _ownsMesh = true;
                }
                else if (!_ownsMesh)
                {
                    var copy = new Mesh { name = _sharedMesh.name + " Instance", vertices = _sharedMesh.vertices };
                    _sharedMesh = copy;
                    _ownsMesh = true;
                }

                return _sharedMesh;
            }
            set
            {
                _sharedMesh = value;
                _ownsMesh = true;
            }
        }
    }

    public sealed class Font : Object
    {
        public Font()
        {
            name = string.Empty;
        }
    }

    public sealed class TextMesh : Component
    {
        /// <summary>The font's own size, used as fontSize is left at 0.</summary>
        private const int DefaultFontSize = 13;

        /// <summary>Each glyph advances this share of the line height (a fixed-advance layout).</summary>
        private const float AdvancePerLineHeight = 0.5f;

        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public Color color { get; set; } = Color.white;

        public float characterSize { get; set; } = 1f;

        /// <summary>
        /// The laid-out text's box in local space: one line height per line, the longest line's
        /// glyph count times the advance across, hanging down and right from the upper-left anchor
        /// (the engine's default).
        /// </summary>
        internal Bounds LocalBounds()
        {
            var lines = _text.Replace("\r\n", "\n").Split('\n');
            var lineHeight = characterSize * DefaultFontSize * 0.1f;
            var widest = lines.Max(l => l.TrimEnd(' ').Length);
            var width = widest * lineHeight * AdvancePerLineHeight;
            var height = _text.Length == 0 ? 0f : lineHeight * lines.Length;
            return new Bounds(new Vector3(width * 0.5f, -height * 0.5f, 0f), new Vector3(width, height, 0f));
        }
    }
}

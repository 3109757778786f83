// Stand-in for the engine's textures and sprites: Texture, Texture2D (pixels kept in memory; LoadImage
// decodes PNG files), RenderTexture, Sprite and the texture enums. Nothing is uploaded or drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's textures in memory. Texture hands out made-up native ids. Texture2D
    /// keeps a colour array that GetPixel reads through the wrap mode and LoadImage refills from a
    /// PNG decoded by the nested reader, which walks the chunks, inflates the zlib data, unfilters
    /// the rows and stores the bottom row first. Sprite only records a texture area. Nothing
    /// reaches a graphics device.
    /// </summary>
    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Texture : Object
    {
        private static long _nextNativePointer = 0x1000;

        private IntPtr _nativePointer;

        protected Texture()
        {
        }

        public TextureWrapMode wrapMode { get; set; }

        /// <summary>
        /// A texture made from a native one gives back that pointer; any other gets an id of its own
        /// on first call, as the engine hands out a native handle.
        /// </summary>
        public IntPtr GetNativeTexturePtr()
        {
            if (_nativePointer == IntPtr.Zero)
            {
                // The engine returns a real graphics-API handle here; this stub gives a number
                // from a counter shared by all textures, starting at 0x1001, that points to
                // nothing.
                _nativePointer = new IntPtr(System.Threading.Interlocked.Increment(ref _nextNativePointer));
            }

            return _nativePointer;
        }

        internal void SetNativePointer(IntPtr pointer)
        {
            _nativePointer = pointer;
        }
    }

    public sealed class Texture2D : Texture
    {
        private Color[] _pixels;
        private int _width;
        private int _height;

        /// <summary>A readable texture, its pixels white until loaded.</summary>
        public Texture2D(int width, int height)
        {
            _width = width;
            _height = height;
            name = string.Empty;
            _pixels = NewPixels(width, height);
        }

        /// <summary>A texture standing for one the native side made; its pixels are not readable here.</summary>
        public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipmap, bool linear, IntPtr nativeTex)
        {
            // The format, mipmap and linear arguments are ignored here, though the engine uses
            // them to describe the texture; the result is an ordinary white texture of the given
            // size carrying the given pointer.
            var texture = new Texture2D(width, height);
            texture.SetNativePointer(nativeTex);
            return texture;
        }

        /// <summary>Coordinates are clamped or wrapped by wrapMode, as the engine reads them.</summary>
        public Color GetPixel(int x, int y)
        {
            if (_width == 0 || _height == 0)
            {
                return new Color(0f, 0f, 0f, 0f);
            }

            x = WrapCoordinate(x, _width);
            y = WrapCoordinate(y, _height);
            return _pixels[y * _width + x];
        }

        /// <summary>
        /// Replaces size and pixels with those of a PNG file. Returns false (and keeps the texture)
        /// when the bytes are not a PNG this stand-in can read.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int width;
            int height;
            Color[] pixels;
            // The engine's LoadImage also decodes JPG data; this stub reads only PNG, and only
            // 8-bit non-interlaced PNG, so other valid images return false.
            if (data == null || !PngReader.TryRead(data, out width, out height, out pixels))
            {
                return false;
            }

            _width = width;
            _height = height;
            _pixels = pixels;
            return true;
        }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            copy._pixels = (Color[])_pixels.Clone();
            return copy;
        }

        private int WrapCoordinate(int value, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                return value < 0 ? 0 : value >= size ? size - 1 : value;
            }

            var wrapped = value % size;
            return wrapped < 0 ? wrapped + size : wrapped;
        }

        private static Color[] NewPixels(int width, int height)
        {
            var pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
            for (var i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.white;
            }

            return pixels;
        }

        /// <summary>
        /// Reads 8-bit, non-interlaced PNG files (grey, grey+alpha, RGB, RGBA, palette) into colours,
        /// bottom row first as the engine stores them.
        /// </summary>
        private static class PngReader
        {
            private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

            public static bool TryRead(byte[] data, out int width, out int height, out Color[] pixels)
            {
                width = height = 0;
                pixels = null;
                if (data.Length < 33)
                {
                    return false;
                }

                for (var i = 0; i < Signature.Length; i++)
                {
                    if (data[i] != Signature[i])
                    {
                        return false;
                    }
                }

                var bitDepth = 0;
                var colourType = 0;
                var interlace = 0;
                byte[] palette = null;
                byte[] transparency = null;
                var compressed = new MemoryStream();
                var position = 8;
                while (position + 8 <= data.Length)
                {
                    var length = ReadInt(data, position);
                    var type = System.Text.Encoding.ASCII.GetString(data, position + 4, 4);
                    var start = position + 8;
                    if (length < 0 || start + length > data.Length)
                    {
                        return false;
                    }

                    if (type == "IHDR")
                    {
                        width = ReadInt(data, start);
                        height = ReadInt(data, start + 4);
                        bitDepth = data[start + 8];
                        colourType = data[start + 9];
                        interlace = data[start + 12];
                    }
                    else if (type == "PLTE")
                    {
                        palette = Slice(data, start, length);
                    }
                    else if (type == "tRNS")
                    {
                        transparency = Slice(data, start, length);
                    }
                    else if (type == "IDAT")
                    {
                        compressed.Write(data, start, length);
                    }
                    else if (type == "IEND")
                    {
                        break;
                    }

                    position = start + length + 4;
                }

                var channels = colourType == 0 ? 1 : colourType == 2 ? 3 : colourType == 3 ? 1 : colourType == 4 ? 2 : colourType == 6 ? 4 : 0;
                if (width <= 0 || height <= 0 || bitDepth != 8 || interlace != 0 || channels == 0 || (colourType == 3 && palette == null))
                {
                    return false;
                }

                byte[] raw;
                try
                {
                    compressed.Position = 0;
                    using (var inflater = new ZLibStream(compressed, CompressionMode.Decompress))
                    using (var output = new MemoryStream())
                    {
                        inflater.CopyTo(output);
                        raw = output.ToArray();
                    }
                }
                catch (InvalidDataException)
                {
                    return false;
                }

                var stride = width * channels;
                if (raw.Length < (stride + 1) * height)
                {
                    return false;
                }

                var rows = Unfilter(raw, width, height, channels);
                pixels = new Color[width * height];
                for (var y = 0; y < height; y++)
                {
                    var row = (height - 1 - y) * stride;
                    for (var x = 0; x < width; x++)
                    {
                        pixels[y * width + x] = ToColor(rows, row + x * channels, colourType, palette, transparency);
                    }
                }

                return true;
            }

            private static byte[] Unfilter(byte[] raw, int width, int height, int channels)
            {
                var stride = width * channels;
                var rows = new byte[stride * height];
                for (var y = 0; y < height; y++)
                {
                    var filter = raw[y * (stride + 1)];
                    var source = y * (stride + 1) + 1;
                    var target = y * stride;
                    for (var i = 0; i < stride; i++)
                    {
                        var left = i >= channels ? rows[target + i - channels] : 0;
                        var up = y > 0 ? rows[target - stride + i] : 0;
                        var upLeft = y > 0 && i >= channels ? rows[target - stride + i - channels] : 0;
                        int predictor;
                        switch (filter)
                        {
                            case 1: predictor = left; break;
                            case 2: predictor = up; break;
                            case 3: predictor = (left + up) / 2; break;
                            case 4: predictor = Paeth(left, up, upLeft); break;
                            default: predictor = 0; break;
                        }

                        rows[target + i] = (byte)(raw[source + i] + predictor);
                    }
                }

                return rows;
            }

            private static int Paeth(int a, int b, int c)
            {
                var p = a + b - c;
                var pa = Math.Abs(p - a);
                var pb = Math.Abs(p - b);
                var pc = Math.Abs(p - c);
                return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
            }

            private static Color ToColor(byte[] rows, int index, int colourType, byte[] palette, byte[] transparency)
            {
                switch (colourType)
                {
                    case 0:
                        return new Color32(rows[index], rows[index], rows[index], 255);
                    case 2:
                        return new Color32(rows[index], rows[index + 1], rows[index + 2], 255);
                    case 3:
                        var entry = rows[index];
                        var alpha = transparency != null && entry < transparency.Length ? transparency[entry] : (byte)255;
                        return entry * 3 + 2 < palette.Length
                            ? new Color32(palette[entry * 3], palette[entry * 3 + 1], palette[entry * 3 + 2], alpha)
                            : new Color32(0, 0, 0, 255);
                    case 4:
                        return new Color32(rows[index], rows[index], rows[index], rows[index + 1]);
                    default:
                        return new Color32(rows[index], rows[index + 1], rows[index + 2], rows[index + 3]);
                }
            }

            private static int ReadInt(byte[] data, int index)
            {
                return (data[index] << 24) | (data[index + 1] << 16) | (data[index + 2] << 8) | data[index + 3];
            }

            private static byte[] Slice(byte[] data, int start, int length)
            {
                var slice = new byte[length];
                Array.Copy(data, start, slice, 0, length);
                return slice;
            }
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The engine's RenderTexture has public constructors taking a width, height and depth;
        /// here the constructor is protected, so code cannot create one directly.
        /// </summary>
        protected RenderTexture()
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        /// <summary>The sprite's area in its texture, in pixels.</summary>
        public Rect rect { get; private set; }

        /// <summary>Where the sprite's pixels sit in the texture: rect itself, as nothing is packed here.</summary>
        public Rect textureRect
        {
            get { return rect; }
        }

        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>A sprite showing that area of the texture (the pivot only matters for drawing).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                return null;
            }

            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }
}

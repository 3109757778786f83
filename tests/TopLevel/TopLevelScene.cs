/*
 * Builds small scene pieces for the top-level tests: a banked audio source, parented children,
 * two-key gradients and textures encoded as PNG bytes in memory, plus a vector tolerance
 * assertion. The PNG path writes raw rows, compresses them with zlib and wraps them in IHDR, IDAT
 * and IEND chunks, each with its length and CRC-32, then loads the result through
 * Texture2D.LoadImage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Scripts.SoundEffects;
using UnityEngine;

namespace Tests.TopLevel
{
    /// <summary>Small pieces of scene the loose top-level scripts are wired to.</summary>
    internal static class TopLevelScene
    {
        /// <summary>A banked audio source whose bank holds one clip of a second.</summary>
        public static BankedAudioSourceBehaviour Sound(string clipName)
        {
            var gameObject = new GameObject(clipName);
            var clip = new BankedClip();
            // 44100 samples at 44100 Hz on one channel make the one-second clip.
            EngineTest.SetField(clip, "_clip", AudioClip.Create(clipName, 44100, 1, 44100, false));
            var bank = new AudioBank();
            EngineTest.SetField(bank, "_clips", new List<BankedClip> { clip });
            return EngineTest.Add<BankedAudioSourceBehaviour>(gameObject, "_source", gameObject.AddComponent<AudioSource>(), "_bank", bank);
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            // Passing false keeps the child's local transform, so it starts at the parent's
            // origin.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        public static Gradient Fade(Color from, Color to)
        {
            var gradient = new Gradient();
            gradient.SetKeys(
                new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) },
                new[] { new GradientAlphaKey(from.a, 0f), new GradientAlphaKey(to.a, 1f) });
            return gradient;
        }

        /// <summary>A white texture read from a PNG, opaque where the test says, clear elsewhere.</summary>
        public static Texture2D Png(int width, int height, Func<int, int, bool> opaque)
        {
            var rows = new MemoryStream();
            // PNG stores rows top first while Texture2D counts y from the bottom, so rows are
            // written from height - 1 down, keeping opaque(x, y) in texture coordinates.
            for (var y = height - 1; y >= 0; y--)
            {
                // Each row starts with filter byte 0, meaning its pixels follow unfiltered.
                rows.WriteByte(0);
                for (var x = 0; x < width; x++)
                {
                    rows.Write(new byte[] { 255, 255, 255, (byte)(opaque(x, y) ? 255 : 0) }, 0, 4);
                }
            }

            var packed = new MemoryStream();
            // leaveOpen is true so packed can still be read once disposing the zlib stream has
            // flushed the compressed data.
            using (var zlib = new ZLibStream(packed, CompressionLevel.Fastest, true))
            {
                rows.WriteTo(zlib);
            }

            var png = new MemoryStream();
            // The fixed PNG signature must come before the first chunk.
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, (uint)width);
            WriteInt(header, (uint)height);
            // These header bytes declare 8-bit RGBA with no interlacing, matching the four bytes
            // written per pixel.
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            var texture = new Texture2D(1, 1);
            // LoadImage resizes the 1 by 1 texture to the decoded size and returns false if the
            // bytes do not decode.
            Xunit.Assert.True(texture.LoadImage(png.ToArray()));
            return texture;
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            var body = new List<byte>(Encoding.ASCII.GetBytes(type));
            body.AddRange(data);
            // The CRC-32 covers the chunk type and data but not the length, starting from all
            // ones.
            var crc = 0xFFFFFFFFu;
            foreach (var b in body)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                {
                    // Bitwise CRC-32 with the reflected polynomial, one step per bit, least
                    // significant bit first.
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }

            WriteInt(png, (uint)data.Length);
            png.Write(body.ToArray(), 0, body.Count);
            // The final CRC is inverted, as PNG requires.
            WriteInt(png, ~crc);
        }

        private static void WriteInt(Stream stream, uint value)
        {
            // Writes the value big-endian, as PNG lengths, sizes and CRCs are stored.
            stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }

        public static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            // Compares the length of the difference vector, so the tolerance bounds the total
            // distance rather than each axis.
            Xunit.Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + " but was " + actual);
        }
    }
}

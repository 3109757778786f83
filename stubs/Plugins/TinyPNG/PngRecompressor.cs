// Not part of the real plug-in: the TinyPNG stand-in's own lossless PNG shrinker. It joins the
// image data chunks, inflates them and deflates them again at the smallest setting, keeping every
// other chunk as it was. When that is not smaller, the original bytes are kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace BrainBit.TinyPNG
{
    internal static class PngRecompressor
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static readonly uint[] CrcTable = BuildCrcTable();

        /// <summary>
        /// Throws InvalidDataException when the bytes are not a well-formed PNG.
        /// </summary>
        internal static byte[] Recompress(byte[] png)
        {
            if (png.Length < Signature.Length || !StartsWithSignature(png))
            {
                throw new InvalidDataException("not a PNG file");
            }

            var chunks = new List<KeyValuePair<string, byte[]>>();
            var imageData = new MemoryStream();
            var pos = Signature.Length;
            var sawEnd = false;
            while (!sawEnd)
            {
                if (pos + 12 > png.Length)
                {
                    throw new InvalidDataException("truncated chunk at offset " + pos);
                }

                var length = (int)ReadUInt32(png, pos);
                if (length < 0 || pos + 12 + length > png.Length)
                {
                    throw new InvalidDataException("bad chunk length at offset " + pos);
                }

                var type = Encoding.ASCII.GetString(png, pos + 4, 4);
                var data = new byte[length];
                Buffer.BlockCopy(png, pos + 8, data, 0, length);
                if (ReadUInt32(png, pos + 8 + length) != Crc(png, pos + 4, length + 4))
                {
                    throw new InvalidDataException("bad checksum in chunk " + type);
                }

                if (type == "IDAT")
                {
                    if (imageData.Length == 0)
                    {
                        // Marks where the single rewritten data chunk goes.
                        chunks.Add(new KeyValuePair<string, byte[]>(type, null));
                    }

                    imageData.Write(data, 0, data.Length);
                }
                else
                {
                    chunks.Add(new KeyValuePair<string, byte[]>(type, data));
                }

                sawEnd = type == "IEND";
                pos += 12 + length;
            }

            var recompressed = Deflate(Inflate(imageData.ToArray()));
            var output = new MemoryStream();
            output.Write(Signature, 0, Signature.Length);
            foreach (var chunk in chunks)
            {
                WriteChunk(output, chunk.Key, chunk.Value ?? recompressed);
            }

            var result = output.ToArray();
            return result.Length < png.Length ? result : png;
        }

        private static bool StartsWithSignature(byte[] png)
        {
            for (var i = 0; i < Signature.Length; i++)
            {
                if (png[i] != Signature[i])
                {
                    return false;
                }
            }

            return true;
        }

        private static byte[] Inflate(byte[] zlibData)
        {
            using (var input = new ZLibStream(new MemoryStream(zlibData), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        private static byte[] Deflate(byte[] raw)
        {
            using (var output = new MemoryStream())
            {
                using (var zlib = new ZLibStream(output, CompressionLevel.SmallestSize, true))
                {
                    zlib.Write(raw, 0, raw.Length);
                }

                return output.ToArray();
            }
        }

        private static void WriteChunk(Stream output, string type, byte[] data)
        {
            var block = new byte[8 + data.Length];
            WriteUInt32(block, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, block, 4);
            Buffer.BlockCopy(data, 0, block, 8, data.Length);
            output.Write(block, 0, block.Length);
            var crc = new byte[4];
            WriteUInt32(crc, 0, Crc(block, 4, data.Length + 4));
            output.Write(crc, 0, 4);
        }

        private static uint ReadUInt32(byte[] bytes, int offset)
        {
            return (uint)(bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3]);
        }

        private static void WriteUInt32(byte[] bytes, int offset, uint value)
        {
            bytes[offset] = (byte)(value >> 24);
            bytes[offset + 1] = (byte)(value >> 16);
            bytes[offset + 2] = (byte)(value >> 8);
            bytes[offset + 3] = (byte)value;
        }

        /// <summary>The CRC-32 that PNG chunks carry, over the chunk type and data.</summary>
        private static uint Crc(byte[] bytes, int offset, int count)
        {
            var crc = 0xFFFFFFFFu;
            for (var i = offset; i < offset + count; i++)
            {
                crc = CrcTable[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
            }

            return crc ^ 0xFFFFFFFFu;
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }

                table[n] = c;
            }

            return table;
        }
    }
}

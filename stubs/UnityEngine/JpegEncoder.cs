// The stand-in's JPEG encoding for Texture2D.EncodeToJPG, handed on to the JpegLibrary package.
using System;
using System.Buffers;
using System.Runtime.InteropServices;
using JpegLibrary;
using LibraryEncoder = JpegLibrary.JpegEncoder;

namespace UnityEngine
{
    internal static class JpegEncoder
    {
        /// <summary>
        /// Unity's EncodeToJPG uses 75 when no quality is given; the Texture2D here offers no
        /// quality argument, so every encode uses this value.
        /// </summary>
        private const int Quality = 75;

        // JFIF APP0 segment (version 1.1, no density units, 1:1 aspect, no thumbnail), put after SOI.
        private static readonly byte[] JfifHeader =
        {
            0xFF, 0xE0, 0x00, 0x10, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0x00,
            0x01, 0x01, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00
        };

        /// <summary>
        /// Encodes the pixels (row-major, y = 0 the bottom row as in Unity) as a baseline JPEG
        /// (YCbCr 4:4:4, standard tables, quality 75); alpha is dropped.
        /// </summary>
        public static byte[] Encode(Color[] pixels, int width, int height)
        {
            if (pixels == null)
            {
                throw new ArgumentNullException(nameof(pixels));
            }
            if (width < 1 || width > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(width));
            }
            if (height < 1 || height > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(height));
            }
            if (pixels.Length < (long)width * height)
            {
                throw new ArgumentException("Fewer pixels than width * height.", nameof(pixels));
            }

            LibraryEncoder encoder = new LibraryEncoder();
            encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetLuminanceTable(JpegElementPrecision.Precision8Bit, 0), Quality));
            encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetChrominanceTable(JpegElementPrecision.Precision8Bit, 1), Quality));
            encoder.SetHuffmanTable(true, 0, JpegStandardHuffmanEncodingTable.GetLuminanceDCTable());
            encoder.SetHuffmanTable(false, 0, JpegStandardHuffmanEncodingTable.GetLuminanceACTable());
            encoder.SetHuffmanTable(true, 1, JpegStandardHuffmanEncodingTable.GetChrominanceDCTable());
            encoder.SetHuffmanTable(false, 1, JpegStandardHuffmanEncodingTable.GetChrominanceACTable());
            encoder.AddComponent(0, 0, 0, 0, 1, 1);
            encoder.AddComponent(1, 1, 1, 1, 1, 1);
            encoder.AddComponent(2, 1, 1, 1, 1, 1);
            encoder.SetInputReader(new YCbCrReader(pixels, width, height));
            ArrayBufferWriter<byte> output = new ArrayBufferWriter<byte>();
            encoder.SetOutput(output);
            encoder.Encode();

            ReadOnlySpan<byte> written = output.WrittenSpan;
            byte[] result = new byte[written.Length + JfifHeader.Length];
            written.Slice(0, 2).CopyTo(result);
            JfifHeader.CopyTo(result, 2);
            written.Slice(2).CopyTo(result.AsSpan(2 + JfifHeader.Length));
            return result;
        }

        private static byte ToByte(float value)
        {
            if (!(value > 0f))
            {
                return 0;
            }
            if (value >= 1f)
            {
                return 255;
            }
            return (byte)Math.Round(value * 255f);
        }

        private static byte ClampToByte(double value)
        {
            return (byte)Math.Clamp(Math.Round(value), 0.0, 255.0);
        }

        /// <summary>Hands the library 8x8 blocks of Y, Cb and Cr samples, top row first, edges repeated.</summary>
        private sealed class YCbCrReader : JpegBlockInputReader
        {
            private readonly int width;
            private readonly int height;
            private readonly byte[] samples;

            public YCbCrReader(Color[] pixels, int width, int height)
            {
                this.width = width;
                this.height = height;
                samples = new byte[width * height * 3];
                for (int row = 0; row < height; row++)
                {
                    int source = (height - 1 - row) * width;
                    int destination = row * width * 3;
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[source + x];
                        int r = ToByte(c.r);
                        int g = ToByte(c.g);
                        int b = ToByte(c.b);
                        samples[destination + x * 3] = ClampToByte(0.299 * r + 0.587 * g + 0.114 * b);
                        samples[destination + x * 3 + 1] = ClampToByte(128.0 - 0.168736 * r - 0.331264 * g + 0.5 * b);
                        samples[destination + x * 3 + 2] = ClampToByte(128.0 + 0.5 * r - 0.418688 * g - 0.081312 * b);
                    }
                }
            }

            public override int Width
            {
                get { return width; }
            }

            public override int Height
            {
                get { return height; }
            }

            public override void ReadBlock(ref short blockRef, int componentIndex, int x, int y)
            {
                Span<short> block = MemoryMarshal.CreateSpan(ref blockRef, 64);
                for (int by = 0; by < 8; by++)
                {
                    int row = Math.Min(y + by, height - 1);
                    for (int bx = 0; bx < 8; bx++)
                    {
                        int column = Math.Min(x + bx, width - 1);
                        block[by * 8 + bx] = samples[(row * width + column) * 3 + componentIndex];
                    }
                }
            }
        }
    }
}

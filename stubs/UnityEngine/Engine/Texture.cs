// Stand-in for UnityEngine (engine): Texture, Texture2D, RenderTexture, TextureFormat,
// RenderTextureFormat, FilterMode, TextureWrapMode. Textures keep a real pixel array (row 0 at
// the bottom, as in Unity), blank (transparent black) until pixels are set. An asset may set
// m_width, m_height and m_pixels (row by row, bottom first). GL.Clear fills the active render
// texture.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_width = 1;
        [SerializeField] protected int m_height = 1;
        [SerializeField] private FilterMode m_filterMode = FilterMode.Bilinear;
        [SerializeField] private TextureWrapMode m_wrapMode = TextureWrapMode.Repeat;
        [SerializeField] protected Color[] m_pixels;

        public virtual int width { get => m_width; set => Resize(value, m_height); }
        public virtual int height { get => m_height; set => Resize(m_width, value); }
        public FilterMode filterMode { get => m_filterMode; set => m_filterMode = value; }
        public TextureWrapMode wrapMode { get => m_wrapMode; set => m_wrapMode = value; }

        /// <summary>The pixel array, made blank at the texture's size when missing or of the wrong size.</summary>
        internal Color[] Pixels
        {
            get
            {
                int count = Math.Max(0, m_width) * Math.Max(0, m_height);
                if (m_pixels == null || m_pixels.Length != count)
                {
                    var pixels = new Color[count];
                    if (m_pixels != null)
                    {
                        Array.Copy(m_pixels, pixels, Math.Min(count, m_pixels.Length));
                    }
                    m_pixels = pixels;
                }
                return m_pixels;
            }
        }

        internal void Resize(int newWidth, int newHeight)
        {
            m_width = newWidth;
            m_height = newHeight;
            m_pixels = null;
        }

        internal int Wrap(int value, int size)
        {
            if (size <= 0)
            {
                return 0;
            }
            switch (m_wrapMode)
            {
                case TextureWrapMode.Clamp:
                    return Math.Clamp(value, 0, size - 1);
                case TextureWrapMode.Mirror:
                {
                    int period = size * 2;
                    int m = ((value % period) + period) % period;
                    return m < size ? m : period - 1 - m;
                }
                case TextureWrapMode.MirrorOnce:
                {
                    int m = value < 0 ? -value - 1 : value;
                    return Math.Clamp(m, 0, size - 1);
                }
                default:
                    return ((value % size) + size) % size;
            }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// textureFormat and mipChain are ignored: pixels are kept as a Color array with no mip
        /// levels, whereas Unity allocates the given format and, when mipChain is true, a mip
        /// chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_width = width;
            m_height = height;
        }

        /// <summary>Number of Apply calls (stand-in only: Apply uploads to the absent GPU).</summary>
        public int applyCount { get; private set; }

        /// <summary>The pixel at (x, y); coordinates outside follow the wrap mode.</summary>
        public Color GetPixel(int x, int y)
        {
            // Unity needs the texture to be readable for GetPixel; this stub has no such check and
            // always reads its pixel array.
            if (m_width <= 0 || m_height <= 0)
            {
                return Color.clear;
            }
            return Pixels[Wrap(y, m_height) * m_width + Wrap(x, m_width)];
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != m_width * m_height)
            {
                throw new ArgumentException("SetPixels needs width * height colours.");
            }
            Array.Copy(colors, Pixels, colors.Length);
        }

        public void Apply()
        {
            applyCount++;
        }

        /// <summary>A real PNG (8-bit RGBA) of the pixels.</summary>
        public byte[] EncodeToPNG()
        {
            return Png.Encode(m_width, m_height, Pixels);
        }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_pool = new List<RenderTexture>();

        static RenderTexture()
        {
            EngineLoop.OnReset += () =>
            {
                active = null;
                s_pool.Clear();
            };
        }

        /// <summary>
        /// depth and format are ignored; the texture holds only a Color array, with no depth
        /// buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_width = width;
            m_height = height;
        }

        /// <summary>The current render target (null = the screen).</summary>
        public static RenderTexture active { get; set; }

        internal void Fill(Color color)
        {
            Color[] pixels = Pixels;
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
        }
    }

    /// <summary>Minimal PNG writer: 8-bit RGBA, no filtering, zlib-compressed.</summary>
    internal static class Png
    {
        public static byte[] Encode(int width, int height, Color[] pixels)
        {
            var raw = new MemoryStream();
            // PNG rows go top first; texture row 0 is the bottom.
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.WriteByte(ToByte(c.r));
                    raw.WriteByte(ToByte(c.g));
                    raw.WriteByte(ToByte(c.b));
                    raw.WriteByte(ToByte(c.a));
                }
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(zlib);
            }

            var output = new MemoryStream();
            output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8; // bit depth
            header[9] = 6; // colour type RGBA
            WriteChunk(output, "IHDR", header);
            WriteChunk(output, "IDAT", compressed.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Clamp((int)Math.Round(value * 255f), 0, 255);
        }

        private static void WriteChunk(Stream output, string type, byte[] data)
        {
            var lengthBytes = new byte[4];
            WriteBigEndian(lengthBytes, 0, (uint)data.Length);
            output.Write(lengthBytes, 0, 4);
            var typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typeAndData[i] = (byte)type[i];
            }
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            output.Write(typeAndData, 0, typeAndData.Length);
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in typeAndData)
            {
                crc = Crc32.Update(crc, b);
            }
            var crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc ^ 0xFFFFFFFFu);
            output.Write(crcBytes, 0, 4);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}

// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat, GL and ImageConversion: textures
// hold real pixels (rows from the bottom, as Unity); GL.Clear fills the active render texture, ReadPixels
// copies from it, Release drops a render texture's pixels, and PNG encode/decode is done by BigGustave.
using System;
using BigGustave;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] int m_Width;
        [SerializeField] int m_Height;
        [SerializeField] Color m_Fill;
        [SerializeField] Color[] m_Pixels;

        protected Texture()
        {
        }

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }

        internal void Resize(int w, int h)
        {
            m_Width = Math.Max(0, w);
            m_Height = Math.Max(0, h);
            m_Fill = Color.clear;
            m_Pixels = null;
        }

        internal Color Pixel(int x, int y)
        {
            return m_Pixels == null ? m_Fill : m_Pixels[y * m_Width + x];
        }

        // The pixel array, made on the first write (a texture that is one colour keeps only that colour).
        internal Color[] Pixels()
        {
            if (m_Pixels == null)
            {
                m_Pixels = new Color[m_Width * m_Height];
                Array.Fill(m_Pixels, m_Fill);
            }
            return m_Pixels;
        }

        internal void Fill(Color c)
        {
            m_Fill = c;
            m_Pixels = null;
        }
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        // The pixels are already where they are read from: there is nothing to upload.
        public void Apply()
        {
        }

        // Copies a block of RenderTexture.active (from the bottom-left) to (destX, destY); without an active
        // render texture it reads the screen, where nothing is drawn.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            Color[] to = Pixels();
            for (int y = 0; y < sh; y++)
            {
                for (int x = 0; x < sw; x++)
                {
                    int fx = sx + x, fy = sy + y, tx = destX + x, ty = destY + y;
                    if (tx < 0 || ty < 0 || tx >= width || ty >= height)
                    {
                        continue;
                    }
                    bool inside = from != null && fx >= 0 && fy >= 0 && fx < from.width && fy < from.height;
                    to[ty * width + tx] = inside ? from.Pixel(fx, fy) : Color.clear;
                }
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            Resize(width, height);
        }

        // Frees the pixels, as Unity frees the hardware copy; the contents are lost.
        public void Release()
        {
            Resize(width, height);
        }
    }

    public static class GL
    {
        // Fills the active render texture with the colour; the screen (no active texture) holds nothing.
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && RenderTexture.active != null)
            {
                RenderTexture.active.Fill(backgroundColor);
            }
        }
    }

    public static class ImageConversion
    {
        // BigGustave 1.0.6's FromBgra32Pixels takes the bytes in R, G, B, A order, rows from the top.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            byte[] rgba = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    Color c = tex.Pixel(x, h - 1 - y);
                    int i = (y * w + x) * 4;
                    rgba[i] = ToByte(c.r);
                    rgba[i + 1] = ToByte(c.g);
                    rgba[i + 2] = ToByte(c.b);
                    rgba[i + 3] = ToByte(c.a);
                }
            }
            return PngBuilder.FromBgra32Pixels(rgba, w, h, true).Save();
        }

        // Replaces the texture's size and pixels with the PNG's; false when the data is not an image.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            Png png;
            try
            {
                png = Png.Open(data);
            }
            catch (Exception)
            {
                return false;
            }
            int w = png.Width, h = png.Height;
            tex.Resize(w, h);
            Color[] pixels = tex.Pixels();
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    pixels[(h - 1 - y) * w + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            }
            return true;
        }

        static byte ToByte(float v)
        {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);
        }
    }
}

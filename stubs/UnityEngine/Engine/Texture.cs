// Stand-in for Unity (UnityEngine): Texture, Texture2D, RenderTexture — pixel buffers, PNG out, nothing drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        /// <summary>Pixels from the bottom row up, as Unity stores them.</summary>
        internal Color32[] pixels = new Color32[0];
        internal void Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) => Resize(width, height);
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) => Resize(width, height);

        /// <summary>Copies the rectangle from the active render texture (the screen, with nothing drawn, is black).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture src = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (dx >= width || dy >= height) continue;
                    bool inside = src != null && sx < src.width && sy < src.height;
                    pixels[dy * width + dx] = inside ? src.pixels[sy * src.width + sx] : new Color32(0, 0, 0, 255);
                }
        }

        /// <summary>An 8-bit RGBA PNG of the pixels.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++) { Color32 c = pixels[y * width + x]; z.Write(new[] { c.r, c.g, c.b, c.a }); }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)width); WriteBE(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Takes a PNG's size from its header; the pixels are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is taken here, while Unity's LoadImage also reads JPG; at the new size
            // every pixel is left as zero (transparent black).
            if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
            Resize((int)ReadBE(data, 16), (int)ReadBE(data, 20));
            return true;
        }

        static uint ReadBE(byte[] b, int i) => (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);
        static void WriteBE(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc32.Add(crc, head[i]);
            foreach (byte b in data) crc = Crc32.Add(crc, b);
            var tail = new byte[4];
            WriteBE(tail, 0, ~crc);
            s.Write(tail);
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) => Resize(width, height);
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary does nothing, while Unity hands
        /// temporary textures out of a pool and takes them back.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }
}

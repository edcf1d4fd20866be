// Stand-in for Unity's assets and media: TextAsset, AudioClip, AudioSource (a clip plays for its length in
// game time; there is no sound device), Renderer, Material, textures (no renderer: rendered pixels are blank,
// EncodeToPNG writes a real PNG of the pixels) and WWW (file:// URLs and URLs on this machine only).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are ignored in this stub, and the clip holds no
            // sample data. Length is worked out as in Unity, samples over frequency, so 22050
            // samples at 44100 Hz give 0.5 seconds.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;

        public bool isPlaying => playing && clip != null && Time.time - startTime < clip.length;

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() => playing = false;
    }

    public class Material : Object
    {
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public Material() { }

        public Material(Material source) { vectors = new Dictionary<string, Vector4>(source.vectors); }

        public void SetVector(string name, Vector4 value) => vectors[name] = value;

        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out Vector4 value) ? value : default;
    }

    public class Renderer : Component
    {
        private Material instance;

        public Material sharedMaterial { get; set; } = new Material();

        /// <summary>The renderer's own copy of its shared material, made at the first read.</summary>
        public Material material => instance ??= new Material(sharedMaterial);
    }

    public class SpriteRenderer : Renderer
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        private byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// The textureFormat and mipChain arguments are ignored. Every texture here holds four
        /// bytes per pixel, where Unity gives an RGB24 texture three, and no mipmaps are made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) => Resize(width, height);

        private void Resize(int newWidth, int newHeight)
        {
            width = newWidth;
            height = newHeight;
            pixels = new byte[newWidth * newHeight * 4];
        }

        /// <summary>Reads RenderTexture.active, which holds blank pixels: nothing renders here.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                Array.Clear(pixels, (y * width + destX) * 4, Math.Min(width - destX, (int)source.width) * 4);
        }

        /// <summary>
        /// This does nothing in the stub, while Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Takes the size from the PNG's header; the pixels are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only data whose bytes 1 to 3 spell PNG is taken, and the width and height are read
            // from bytes 16 and 20. Unity's LoadImage also reads JPG data, which gives false here.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            Resize(BigEndian(data, 16), BigEndian(data, 20));
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                raw.Write(pixels, y * width * 4, width * 4);
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);
            var header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 8);
            WriteBigEndian(chunk, data.Length + 8, (int)Crc32(chunk, 4, data.Length + 4));
            png.Write(chunk);
        }

        private static uint Crc32(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        private static int BigEndian(byte[] data, int offset) => data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];

        private static void WriteBigEndian(byte[] data, int offset, int value)
        {
            for (int i = 0; i < 4; i++)
                data[offset + i] = (byte)(value >> (24 - 8 * i));
        }
    }

    /// <summary>Loads file:// URLs and http(s) URLs on this machine; anything else ends with an error.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly Task<byte[]> download;

        public WWW(string url)
        {
            this.url = url;
            download = Load(new Uri(url));
        }

        public string url { get; }
        public bool isDone => download.IsCompleted;
        public override bool keepWaiting => !isDone;
        public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;
        public byte[] bytes => download.Result;

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                LoadImageIntoTexture(texture);
                return texture;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (!texture.LoadImage(bytes))
                throw new InvalidOperationException("The data at " + url + " is not a PNG image");
        }

        /// <summary>Unity frees the request's native memory here; this one holds none.</summary>
        public void Dispose()
        {
        }

        public static string EscapeURL(string s) => HttpUtility.UrlEncode(s, Encoding.UTF8);

        public static string UnEscapeURL(string s, Encoding e) => HttpUtility.UrlDecode(s, e);

        private static Task<byte[]> Load(Uri uri)
        {
            if (uri.IsFile)
                return Task.Run(() => File.ReadAllBytes(uri.LocalPath));
            if (!uri.IsLoopback)
                return Task.FromException<byte[]>(new HttpRequestException("Cannot resolve destination host: " + uri.Host));
            return new HttpClient().GetByteArrayAsync(uri);
        }
    }
}

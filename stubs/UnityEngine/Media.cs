// Stand-in for the Unity engine: cameras, textures, sprites, audio and WWW. Not Unity's code. Nothing is
// rendered or heard: textures go through System.Drawing, WAV clips are read with their samples, and an
// AudioSource writes one log line per Play/PlayOneShot and counts as playing for its clip's length; the audio
// output hands the mix of the playing clips to the listening object's OnAudioFilterRead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's camera, texture, sprite, audio, WWW and mixer classes, plus two helpers of
    /// its own. Textures hold a System.Drawing bitmap that LoadImage fills from encoded image bytes
    /// and EncodeToPNG writes back out as PNG. WWW reads a local file, or posts through Web.Post,
    /// and then builds textures or WAV clips from the bytes. AudioSource records each clip it
    /// starts together with its start time, and AudioOutput.Mix reads those records on each call to
    /// sum the matching sample spans for the listeners' OnAudioFilterRead.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        /// <summary>
        /// Draws nothing here, unlike Unity, where Render draws the camera's view.
        /// </summary>
        public void Render() { }
        /// <summary>
        /// Returns the point unchanged, unlike Unity, which maps it through the camera's view and
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    public class Material : Object { public Color color = Color.white; }

    public class Renderer : Component { public bool enabled = true; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    /// <summary>Nothing is drawn, so triggers and bools change nothing.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
    }

    public class ParticleSystem : Component { public void Play() { } }

    public enum TextureFormat { RGB24, ARGB32, RGBA32 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal System.Drawing.Bitmap bitmap;
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mip-chain arguments are ignored here, while Unity uses them for the
        /// texture's storage.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        void Resize(int w, int h) { width = w; height = h; bitmap?.Dispose(); bitmap = new System.Drawing.Bitmap(Math.Max(1, w), Math.Max(1, h)); }
        public void Apply() { }
        /// <summary>There is no renderer: the pixels read from the screen stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        internal bool Load(byte[] data)
        {
            try
            {
                using (var ms = new MemoryStream(data))
                using (var img = System.Drawing.Image.FromStream(ms))
                {
                    Resize(img.Width, img.Height);
                    using (var g = System.Drawing.Graphics.FromImage(bitmap)) g.DrawImage(img, 0, 0, img.Width, img.Height);
                }
                return true;
            }
            catch (ArgumentException) { return false; }
        }
        internal byte[] Png()
        {
            using (var ms = new MemoryStream()) { bitmap.Save(ms, ImageFormat.Png); return ms.ToArray(); }
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) { return tex.Load(data); }
        public static byte[] EncodeToPNG(this Texture2D tex) { return tex.Png(); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot argument is dropped here, while Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public enum AudioType { UNKNOWN, WAV, MPEG, OGGVORBIS }

    public class AudioClip : Object
    {
        internal float[] data = new float[0];
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public int samples { get { return channels == 0 ? 0 : data.Length / channels; } }
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }
        public bool SetData(float[] d, int offsetSamples) { Array.Copy(d, 0, data, offsetSamples * channels, Math.Min(d.Length, data.Length - offsetSamples * channels)); return true; }
        public bool GetData(float[] d, int offsetSamples) { Array.Copy(data, offsetSamples * channels, d, 0, Math.Min(d.Length, data.Length - offsetSamples * channels)); return true; }

        /// <summary>Reads a RIFF WAVE file: PCM 8, 16, 24 or 32 bit, or 32-bit float.</summary>
        internal static AudioClip FromWav(string name, byte[] b)
        {
            if (b.Length < 12 || System.Text.Encoding.ASCII.GetString(b, 0, 4) != "RIFF") return null;
            int pos = 12, fmt = 1, ch = 1, rate = 44100, bits = 16;
            while (pos + 8 <= b.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ")
                {
                    fmt = BitConverter.ToInt16(b, pos + 8); ch = BitConverter.ToInt16(b, pos + 10);
                    rate = BitConverter.ToInt32(b, pos + 12); bits = BitConverter.ToInt16(b, pos + 22);
                }
                else if (id == "data")
                {
                    if (size < 0 || pos + 8 + size > b.Length) size = b.Length - pos - 8;
                    int bps = bits / 8, n = size / bps;
                    var clip = Create(name, n / ch, ch, rate, false);
                    for (int i = 0; i < n / ch * ch; i++)
                    {
                        int o = pos + 8 + i * bps;
                        clip.data[i] = fmt == 3 ? BitConverter.ToSingle(b, o)
                            : bits == 8 ? (b[o] - 128) / 128f
                            : bits == 16 ? BitConverter.ToInt16(b, o) / 32768f
                            : bits == 24 ? ((b[o] << 8 | b[o + 1] << 16 | b[o + 2] << 24) >> 8) / 8388608f
                            : BitConverter.ToInt32(b, o) / 2147483648f;
                    }
                    return clip;
                }
                pos += 8 + size + (size & 1);
            }
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        internal readonly List<KeyValuePair<AudioClip, float>> playing = new List<KeyValuePair<AudioClip, float>>();

        public bool isPlaying { get { return playing.Any(p => Time.unscaledTime < p.Value + p.Key.length || loop); } }
        public void Play()
        {
            Stop();
            if (clip == null) return;
            playing.Add(new KeyValuePair<AudioClip, float>(clip, Time.unscaledTime));
            Log("Play", clip);
        }
        public void PlayOneShot(AudioClip c)
        {
            if (c == null) return;
            playing.Add(new KeyValuePair<AudioClip, float>(c, Time.unscaledTime));
            Log("PlayOneShot", c);
        }
        public void Stop() { playing.Clear(); }
        /// <summary>
        /// Clears every playing clip just as Stop does, unlike Unity, which keeps the position so
        /// that UnPause resumes from it.
        /// </summary>
        public void Pause() { playing.Clear(); }
        void Log(string what, AudioClip c)
        {
            Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture, "AudioSource {0}: {1} {2} ({3:F2}s)", transform.Path, what, c.name, c.length));
        }
    }

    /// <summary>Where the scene is heard: the audio output hands the mix to OnAudioFilterRead on this object's components.</summary>
    public class AudioListener : Behaviour { }

    /// <summary>Loads local files (a path, or file://) at once; a texture or a WAV clip is read from them.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly byte[] bytes;
        readonly string url;
        public string error { get; private set; }
        /// <summary>
        /// Always true, since the constructor has already read the bytes, while Unity's WWW
        /// finishes later and is polled or yielded on.
        /// </summary>
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }

        public WWW(string url)
        {
            this.url = url;
            try { bytes = File.ReadAllBytes(LocalPath(url)); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException) { error = e.Message; }
        }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            try { bytes = Web.Post(url, postData, headers); }
            catch (System.Net.WebException e) { error = e.Message; }
        }
        static string LocalPath(string url) { return url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url; }
        string FileName { get { return Path.GetFileNameWithoutExtension(url.Replace('\\', '/')); } }

        public Texture2D textureNonReadable
        {
            get
            {
                var t = new Texture2D(8, 8) { name = FileName };
                if (bytes != null) t.Load(bytes);
                return t;
            }
        }
        public AudioClip GetAudioClip() { return GetAudioClip(true, false, AudioType.WAV); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.WAV); }
        /// <summary>
        /// The threeD, stream and type arguments are ignored here: the bytes are always parsed as
        /// WAV, unlike Unity, which decodes them by type.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType type)
        {
            return bytes == null ? null : AudioClip.FromWav(FileName, bytes) ?? AudioClip.Create(FileName, 0, 1, 44100, false);
        }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }
        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>
        /// Always returns true and stores any name, unlike Unity, which returns false for a
        /// parameter that is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value) { floats[name] = value; return true; }
    }
}

namespace UnityEngine.StandIn
{
    public static class Web
    {
        /// <summary>Setting: the environment variable UNITY_WEB_HOST (host:port) sends every web request
        /// to that host instead, e.g. a stand-in server on this machine.</summary>
        public static byte[] Post(string url, byte[] data, Hashtable headers)
        {
            var host = Environment.GetEnvironmentVariable("UNITY_WEB_HOST");
            if (!string.IsNullOrEmpty(host))
            {
                var u = new Uri(url);
                url = "http://" + host + u.PathAndQuery;
            }
            using (var wc = new System.Net.WebClient())
            {
                if (headers != null) foreach (DictionaryEntry h in headers) wc.Headers[(string)h.Key] = (string)h.Value;
                return wc.UploadData(url, "POST", data);
            }
        }
    }

    /// <summary>The audio output, at the end of each frame: the frame's span of every playing clip (nearest sample, a mono
    /// clip on both channels) summed with its source's volume, 44100 Hz stereo interleaved, to OnAudioFilterRead(float[], int)
    /// on the components of each listening object, as Unity's audio thread does.</summary>
    public static class AudioOutput
    {
        public const int Rate = 44100;
        public static void Mix()
        {
            var filters = Object.FindObjectsOfType<AudioListener>().Where(l => l.enabled).SelectMany(l => l.GetComponents<MonoBehaviour>())
                .Select(mb => new { mb, m = mb.GetType().GetMethod("OnAudioFilterRead", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(float[]), typeof(int) }, null) })
                .Where(f => f.m != null && f.mb.enabled).ToList();
            if (filters.Count == 0) return;
            int n = (int)Math.Round(Time.unscaledDeltaTime * Rate);
            var data = new float[n * 2];
            float from = Time.unscaledTime - Time.unscaledDeltaTime;
            foreach (var src in Object.FindObjectsOfType<AudioSource>().Where(a => a.enabled && !a.mute))
                foreach (var p in src.playing)
                {
                    var c = p.Key;
                    for (int i = 0; i < n && c.samples > 0; i++)
                    {
                        long at = (long)Math.Floor((from + (double)i / Rate - p.Value) * c.frequency);
                        if (src.loop) at %= c.samples;
                        if (at < 0 || at >= c.samples) continue;
                        for (int ch = 0; ch < 2; ch++) data[i * 2 + ch] += c.data[at * c.channels + Math.Min(ch, c.channels - 1)] * src.volume;
                    }
                }
            foreach (var f in filters) Engine.Guard(() => f.m.Invoke(f.mb, new object[] { data, 2 }));
        }
    }
}

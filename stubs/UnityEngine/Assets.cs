/*
 * Stand-in for the Unity engine (not Unity's code): resources, textures, sound, the microphone,
 * PlayerPrefs and WWW. Resources load from Resources/ at the repository's root and from the
 * prefabs that the host registers; nothing is decoded or played, and WWW really loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        /// <summary>A blank 1x1 JPEG: no pixels are kept.</summary>
        static readonly byte[] blank = Convert.FromBase64String("/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAABAAEDASIAAhEBAxEB/8QAFQABAQAAAAAAAAAAAAAAAAAAAAf/xAAUEAEAAAAAAAAAAAAAAAAAAAAA/8QAFAEBAAAAAAAAAAAAAAAAAAAAAP/EABQRAQAAAAAAAAAAAAAAAAAAAAD/2gAMAwEAAhEDEQA/AJ+AD//Z");
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// ReadPixels has an empty body in this stub, so no pixels are copied, whereas Unity copies
        /// them from the active render target. EncodeToJPG always returns the same fixed bytes
        /// whatever the texture holds, whereas Unity encodes the texture's own pixels.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public byte[] EncodeToJPG() { return (byte[])blank.Clone(); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static string root;

        /// <summary>Makes a built object a prefab that Load and Instantiate serve: it leaves the scene.</summary>
        public static void Register(string path, GameObject prefab)
        {
            foreach (var t in All(prefab.transform)) Engine.objects.Remove(t.gameObject);
            assets[path] = prefab;
        }

        static IEnumerable<Transform> All(Transform t) { return new[] { t }.Concat(t.children.SelectMany(All)); }

        static string Root()
        {
            if (root != null) return root;
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return root = Path.Combine(d.FullName, "Resources");
            return root = "Resources";
        }

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out var a)) return a;
            var dir = Path.Combine(Root(), Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : LoadFile(path, file);
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>The files of a folder, in name order.</summary>
        public static Object[] LoadAll(string path)
        {
            var dir = Path.Combine(Root(), path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => LoadFile(path + "/" + Path.GetFileNameWithoutExtension(f), f)).Where(o => o != null).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path).OfType<T>().ToArray(); }

        static Object LoadFile(string path, string file)
        {
            if (assets.TryGetValue(path, out var a)) return a;
            var name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".png": case ".jpg": a = new Sprite { name = name }; break;
                case ".wav": a = new AudioClip { name = name }; break;
                case ".mixer": a = new AudioMixer { name = name }; break;
                default: return null;
            }
            return assets[path] = a;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying, loop, mute, playOnAwake = true;
        public float pitch = 1, volume = 1;
        public AudioMixerGroup outputAudioMixerGroup;
        /// <summary>
        /// Play and Stop only set isPlaying in this stub, so no sound plays, unlike Unity's
        /// AudioSource.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>A headset microphone that the host plugs in or out.</summary>
    public static class Microphone
    {
        public static List<string> plugged = new List<string>();
        static HashSet<string> recording = new HashSet<string>();
        public static string[] devices { get { return plugged.ToArray(); } }
        /// <summary>
        /// Gives a fixed 44100 for both values whatever the device, whereas Unity reports the
        /// device's own range.
        /// </summary>
        public static void GetDeviceCaps(string device, out int minFreq, out int maxFreq) { minFreq = maxFreq = 44100; }
        public static AudioClip Start(string device, bool loop, int lengthSec, int frequency)
        {
            recording.Add(device);
            return new AudioClip { name = device };
        }
        public static void End(string device) { recording.Remove(device); }
        /// <summary>
        /// Returns 1 while recording and 0 otherwise, whereas Unity returns the current sample
        /// position in the clip.
        /// </summary>
        public static int GetPosition(string device) { return recording.Contains(device) ? 1 : 0; }
    }

    /// <summary>Kept in a file in persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values()
        {
            var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (values != null && f == file) return values;
            file = f;
            values = new Dictionary<string, string>();
            if (File.Exists(f))
                foreach (var line in File.ReadAllLines(f))
                {
                    var kv = line.Split('\t');
                    values[kv[0]] = kv[1].Replace("\\n", "\n").Replace("\\\\", "\\");
                }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value.Replace("\\", "\\\\").Replace("\n", "\\n")));
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static string GetString(string key, string def = "") { return Values().TryGetValue(key, out var v) ? v : def; }
        public static int GetInt(string key, int def = 0) { return HasKey(key) ? int.Parse(Values()[key]) : def; }
        public static float GetFloat(string key, float def = 0) { return HasKey(key) ? float.Parse(Values()[key], System.Globalization.CultureInfo.InvariantCulture) : def; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        /// <summary>
        /// Empty in this stub, since Set writes the file at once; in Unity, Save writes pending
        /// changes to disk.
        /// </summary>
        public static void Save() { }
    }

    /// <summary>Loads http://, file:// or a plain path on a background thread.</summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;
        volatile bool done;
        long total, got;
        public string error;
        public byte[] bytes = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            Task.Run(Load);
        }

        async Task Load()
        {
            try
            {
                if (url.StartsWith("http"))
                {
                    using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                    {
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        else
                        {
                            total = response.Content.Headers.ContentLength ?? 0;
                            var stream = await response.Content.ReadAsStreamAsync();
                            var ms = new MemoryStream();
                            var buffer = new byte[8192];
                            for (int n; (n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0; got += n) ms.Write(buffer, 0, n);
                            bytes = ms.ToArray();
                        }
                    }
                }
                else bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        }

        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1 : total > 0 ? (float)got / total : 0; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Each read makes a new blank 1x1 texture named after the URL's file, whereas Unity
        /// decodes the downloaded image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(1, 1) { name = Path.GetFileName(url) }; } }
        public override bool keepWaiting { get { return !done; } }
        public void Dispose() { bytes = new byte[0]; }
    }

    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            // Makes a group for any subPath and always returns exactly one, whereas Unity returns
            // only existing matching groups, possibly none.
            if (!groups.TryGetValue(subPath, out var g)) groups[subPath] = g = new AudioMixerGroup { name = subPath };
            return new[] { g };
        }
    }
}

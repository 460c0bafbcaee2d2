/*
 * Stand-in for Unity's VideoPlayer and scene manager (not Unity's code). Nothing is decoded or
 * shown: Prepare reads the clip's length from the MP4 header's mvhd box, and while playing the
 * time advances by the frame time up to that length. Scenes are built by the host's code.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoAudioOutputMode { None, AudioSource, Direct }

    public class VideoPlayer : MonoBehaviour
    {
        string clip = string.Empty;
        WWW loader;
        public VideoSource source;
        public bool playOnAwake = true, isPrepared, isPlaying, isPaused;
        public VideoAudioOutputMode audioOutputMode;
        public double time;
        public float frameRate = 30;
        public ulong frameCount;
        public Texture texture;
        public AudioSource targetAudioSource;
        public bool directAudioMute;

        public string url
        {
            get { return clip; }
            set { clip = value; loader = null; isPrepared = false; frameCount = 0; time = 0; }
        }
        public long frame { get { return (long)(time * frameRate); } }

        public void SetTargetAudioSource(ushort track, AudioSource source) { targetAudioSource = source; }
        public void SetDirectAudioMute(ushort track, bool mute) { directAudioMute = mute; }
        public void Prepare() { if (loader == null && !string.IsNullOrEmpty(clip)) loader = new WWW(clip); }
        public void Play() { Prepare(); isPlaying = true; isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void Stop() { isPlaying = isPaused = false; time = 0; }

        void Update()
        {
            if (!isPrepared && loader != null && loader.isDone)
            {
                frameCount = (ulong)(Length(loader.bytes) * frameRate);
                texture = new RenderTexture(480, 320, 24) { name = "video" };
                isPrepared = true;
            }
            if (isPrepared && isPlaying)
            {
                time += Time.deltaTime;
                if (frameCount > 0 && time >= frameCount / frameRate) { time = frameCount / frameRate; isPlaying = false; }
            }
        }

        /// <summary>Seconds from the mvhd box: its time scale and duration; 0 where there is none.</summary>
        static double Length(byte[] b)
        {
            for (int i = 0; i + 36 <= b.Length; i++)
                if (b[i] == 'm' && b[i + 1] == 'v' && b[i + 2] == 'h' && b[i + 3] == 'd')
                {
                    bool v1 = b[i + 4] == 1;
                    double scale = Read(b, i + (v1 ? 24 : 16), 4), duration = Read(b, i + (v1 ? 28 : 20), v1 ? 8 : 4);
                    return scale > 0 ? duration / scale : 0;
                }
            return 0;
        }

        static double Read(byte[] b, int at, int n)
        {
            ulong v = 0;
            for (int i = 0; i < n; i++) v = v << 8 | b[at + i];
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>The host registers each scene's builder under its index.</summary>
    public static class SceneManager
    {
        static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static Scene active;

        public static void Register(int index, string name, Action build) { scenes[index] = (name, build); }
        public static Scene GetActiveScene() { return active; }

        /// <summary>Carried out at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(int index)
        {
            Engine.pendingScene = index;
            return new AsyncOperation();
        }

        /// <summary>Destroys all that DontDestroyOnLoad does not keep and builds the scene.</summary>
        public static void LoadScene(int index)
        {
            Engine.Unload();
            active = new Scene { name = scenes[index].name, buildIndex = index };
            scenes[index].build();
        }
    }
}

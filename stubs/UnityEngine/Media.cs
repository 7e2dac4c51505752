// Stand-in for the Unity engine: Animator, AudioSource, AudioListener, Microphone and the VideoPlayer, playing in simulated time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Video;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Raised once a frame, after time advances and before Start and Update: audio and video move on here.</summary>
        internal static event Action FrameHooks;
        static readonly bool mediaHooked = HookMedia();

        static bool HookMedia()
        {
            FrameHooks += AudioSource.StepAll;
            FrameHooks += VideoPlayer.StepAll;
            ResetHooks += () =>
            {
                AudioSource.sounding.Clear();
                AudioListener.volume = 1f; AudioListener.pause = false;
                Microphone.devices = new string[0]; Microphone.recordings.Clear();
                VideoPlayer.running.Clear();
                VideoPlayer.defaultUrlLength = 3;
            };
            return true;
        }

        /// <summary>Calls a script's callback as the engine would: an exception is logged, not thrown.</summary>
        internal static void Callback(Action call)
        {
            try { call(); }
            catch (Exception ex) { Exception(ex); }
        }
    }

    /// <summary>Keeps its parameters and the state last played; plays no clips.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> pending = new HashSet<string>();
        readonly State state = new State();
        class State { public string name = ""; public float playbackTime; }
        /// <summary>For the host: every trigger set, in order.</summary>
        public readonly List<string> triggers = new List<string>();
        public float speed = 1f;

        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// A name that was never set gives false, 0 or 0f here, with no message. Unity logs a
        /// warning that the parameter does not exist.
        /// </summary>
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) ? v : pending.Contains(name); }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetTrigger(string name) { pending.Add(name); triggers.Add(name); }
        public void ResetTrigger(string name) { pending.Remove(name); }
        /// <summary>For the host: whether the trigger was ever set.</summary>
        public bool WasTriggered(string name) { return triggers.Contains(name); }
        /// <summary>For the host: whether the trigger is set and not reset.</summary>
        public bool IsTriggerSet(string name) { return pending.Contains(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// Only the state name is kept in this stub. The layer and normalizedTime are ignored, and
        /// playbackTime is not reset. Unity starts the state at that normalised time on that layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state.name = stateName; }
        /// <summary>For the host: the state last given to Play.</summary>
        public string currentState { get { return state.name; } }
        public float playbackTime { get { return state.playbackTime; } set { state.playbackTime = value; } }

        /// <summary>Back to the default state, parameters at their defaults.</summary>
        public void Rebind()
        {
            bools.Clear(); ints.Clear(); floats.Clear(); pending.Clear();
            state.name = ""; state.playbackTime = 0;
        }
    }

    /// <summary>Plays its clip, and one-shots, for their length in simulated time (unaffected by timeScale, as audio is). No sound.</summary>
    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> sounding = new List<AudioSource>();
        AudioClip clipField;
        float volumeField = 1f, pitchField = 1f;
        public bool loop, mute;
        public bool playOnAwake = true;
        readonly Voice voice = new Voice();
        class Voice { public bool playing, paused; public float position; public readonly List<float> shots = new List<float>(); }

        public AudioClip clip
        {
            get { return clipField; }
            set
            {
                if (value == clipField) return;
                clipField = value;
                voice.playing = false; voice.position = 0;
            }
        }
        public float volume { get { return volumeField; } set { volumeField = Mathf.Clamp01(value); } }
        public float pitch { get { return pitchField; } set { pitchField = Mathf.Clamp(value, -3f, 3f); } }
        public bool isPlaying { get { return !voice.paused && (voice.playing || voice.shots.Count > 0); } }
        public float time
        {
            get { return voice.position; }
            set { voice.position = Mathf.Max(0, clipField != null ? Mathf.Min(value, clipField.length) : value); }
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (clipField == null || !CanPlay()) return;
            bool resume = voice.paused && voice.playing;
            voice.paused = false;
            if (!resume)
            {
                if (voice.playing) voice.position = 0;
                voice.playing = true;
            }
            if (!sounding.Contains(this)) sounding.Add(this);
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// volumeScale is ignored in this stub, and each one-shot only counts down its clip length.
        /// Unity mixes the one-shot at volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (!CanPlay()) return;
            voice.paused = false;
            voice.shots.Add(clip.length);
            if (!sounding.Contains(this)) sounding.Add(this);
        }
        public void Stop()
        {
            voice.playing = voice.paused = false;
            voice.position = 0;
            voice.shots.Clear();
            sounding.Remove(this);
        }
        public void Pause() { if (isPlaying) voice.paused = true; }
        public void UnPause() { voice.paused = false; }

        internal override void GoEnabled() { if (playOnAwake && clipField != null) Play(); }
        internal override void GoDisabled() { Stop(); }

        internal static void StepAll()
        {
            if (AudioListener.pause) return;
            foreach (var s in sounding.ToList()) s.Advance(Engine.FrameTime);
        }

        void Advance(float dt)
        {
            if (destroyed || !isActiveAndEnabled) { Stop(); return; }
            if (voice.paused) return;
            float d = dt * Math.Abs(pitchField);
            if (voice.playing)
            {
                voice.position += d;
                float length = clipField != null ? clipField.length : 0f;
                if (voice.position >= length)
                {
                    if (loop && length > 0) voice.position %= length;
                    else { voice.playing = false; voice.position = 0; }
                }
            }
            for (int i = 0; i < voice.shots.Count; i++) voice.shots[i] -= d;
            voice.shots.RemoveAll(left => left <= 0);
            if (!voice.playing && voice.shots.Count == 0) sounding.Remove(this);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    /// <summary>Records silence from the devices the host lists, in simulated time.</summary>
    public static class Microphone
    {
        /// <summary>Set by the host; empty by default.</summary>
        public static string[] devices = new string[0];
        internal static readonly Dictionary<string, Recording> recordings = new Dictionary<string, Recording>();
        internal class Recording { public AudioClip clip; public bool loop; public int frequency, lengthSec; public float start; }

        static string Key(string device) { return device ?? devices.FirstOrDefault() ?? ""; }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (devices.Length == 0 || (deviceName != null && !devices.Contains(deviceName)))
            {
                Debug.LogError("Microphone: no device named " + (deviceName ?? "(default)"));
                return null;
            }
            var clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            recordings[Key(deviceName)] = new Recording { clip = clip, loop = loop, frequency = frequency, lengthSec = lengthSec, start = Time.unscaledTime };
            return clip;
        }
        public static void End(string deviceName) { recordings.Remove(Key(deviceName)); }
        public static bool IsRecording(string deviceName)
        {
            return recordings.TryGetValue(Key(deviceName), out var r) && (r.loop || Time.unscaledTime - r.start < r.lengthSec);
        }
        /// <summary>Samples recorded so far into the clip.</summary>
        public static int GetPosition(string deviceName)
        {
            if (!recordings.TryGetValue(Key(deviceName), out var r)) return 0;
            long total = (long)r.lengthSec * r.frequency;
            long done = (long)((Time.unscaledTime - r.start) * r.frequency);
            if (total == 0) return 0;
            return (int)(r.loop ? done % total : Math.Min(done, total));
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public class VideoClip : Object
    {
        /// <summary>Seconds.</summary>
        public double length;
        public double frameRate = 30;
        public ulong frameCount { get { return (ulong)(length * frameRate); } }
    }

    /// <summary>
    /// Plays its clip, or its url for defaultUrlLength seconds, in simulated time (unaffected by timeScale).
    /// Preparing takes one frame; prepareCompleted, started, loopPointReached and errorReceived are raised at the start of a frame.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        /// <summary>Set by the host: how long any url plays, in seconds.</summary>
        public static double defaultUrlLength = 3;
        internal static readonly List<VideoPlayer> running = new List<VideoPlayer>();

        VideoSource sourceField = VideoSource.VideoClip;
        string urlField;
        VideoClip clipField;
        public bool playOnAwake = true, isLooping;
        public float playbackSpeed = 1f;
        public Camera targetCamera;
        readonly Run run = new Run();
        class Run
        {
            public bool preparing, prepared, playing, paused, playWhenPrepared, startPending;
            public double time, urlLength;
            public EventHandler prepareCompleted, started, loopPointReached;
            public ErrorEventHandler errorReceived;
        }

        public event EventHandler prepareCompleted { add { run.prepareCompleted += value; } remove { run.prepareCompleted -= value; } }
        public event EventHandler started { add { run.started += value; } remove { run.started -= value; } }
        public event EventHandler loopPointReached { add { run.loopPointReached += value; } remove { run.loopPointReached -= value; } }
        public event ErrorEventHandler errorReceived { add { run.errorReceived += value; } remove { run.errorReceived -= value; } }

        public VideoSource source { get { return sourceField; } set { if (value != sourceField) { sourceField = value; Unload(); } } }
        public string url
        {
            get { return urlField; }
            set
            {
                if (value == urlField && sourceField == VideoSource.Url) return;
                urlField = value; sourceField = VideoSource.Url;
                Unload(); AutoPlay();
            }
        }
        public VideoClip clip
        {
            get { return clipField; }
            set
            {
                if (value == clipField && sourceField == VideoSource.VideoClip) return;
                clipField = value; sourceField = VideoSource.VideoClip;
                Unload(); AutoPlay();
            }
        }

        public bool isPrepared { get { return run.prepared; } }
        public bool isPlaying { get { return (run.playing || run.playWhenPrepared) && !run.paused; } }
        public bool isPaused { get { return run.paused; } }
        public bool canSetTime { get { return true; } }
        public double length
        {
            get
            {
                if (sourceField == VideoSource.Url) return run.prepared ? run.urlLength : 0;
                return clipField != null ? clipField.length : 0;
            }
        }
        public double time
        {
            get { return run.time; }
            set
            {
                double t = Math.Max(0, value);
                if (run.prepared) t = Math.Min(t, length);
                run.time = t;
            }
        }
        /// <summary>
        /// A url source always reports 30 frames per second here, so frameCount and frame are
        /// derived from that rate. Unity reports the rate read from the file.
        /// </summary>
        public float frameRate { get { return (float)(sourceField == VideoSource.VideoClip && clipField != null ? clipField.frameRate : 30); } }
        public ulong frameCount { get { return (ulong)(length * frameRate); } }
        public long frame { get { return (long)(run.time * frameRate); } set { time = value / (double)frameRate; } }

        public void Prepare()
        {
            if (run.prepared || run.preparing) return;
            run.preparing = true;
            if (!running.Contains(this)) running.Add(this);
        }
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("VideoPlayer.Play: Cannot Play a disabled VideoPlayer"); return; }
            run.paused = false;
            if (!run.prepared) { run.playWhenPrepared = true; Prepare(); return; }
            if (run.playing) return;
            if (run.time >= length) run.time = 0;
            run.playing = true; run.startPending = true;
            if (!running.Contains(this)) running.Add(this);
        }
        public void Pause()
        {
            if (!run.prepared) Prepare();
            run.paused = true;
        }
        /// <summary>Stops, rewinds and lets the content go: it has to be prepared again.</summary>
        public void Stop() { Unload(); }

        void Unload()
        {
            run.preparing = run.prepared = run.playing = run.paused = run.playWhenPrepared = run.startPending = false;
            run.time = 0;
            running.Remove(this);
        }

        void AutoPlay() { if (playOnAwake && gameObject != null && isActiveAndEnabled) Play(); }
        internal override void GoEnabled() { if (sourceField == VideoSource.Url ? !string.IsNullOrEmpty(urlField) : clipField != null) AutoPlay(); }
        internal override void GoDisabled() { Unload(); }

        string Problem()
        {
            if (sourceField == VideoSource.VideoClip) return clipField == null ? "VideoPlayer has no clip to play" : null;
            if (string.IsNullOrEmpty(urlField)) return "VideoPlayer cannot play url: it is empty";
            // An absolute uri that is not a file is accepted here, with no request made. It then
            // plays for defaultUrlLength seconds. A bare path is accepted only if that file
            // exists. Unity actually opens the url and raises an error if it cannot read it.
            if (Uri.TryCreate(urlField, UriKind.Absolute, out Uri uri) ? uri.IsFile && !File.Exists(uri.LocalPath) : !File.Exists(urlField))
                return "VideoPlayer cannot play url " + urlField + ": Cannot read file.";
            return null;
        }

        internal static void StepAll()
        {
            foreach (var v in running.ToList()) v.Advance();
        }

        void Advance()
        {
            if (destroyed || !isActiveAndEnabled) { Unload(); return; }
            if (run.preparing)
            {
                run.preparing = false;
                string problem = Problem();
                if (problem != null)
                {
                    run.playWhenPrepared = false;
                    running.Remove(this);
                    Debug.LogWarning(problem);
                    Engine.Callback(() => run.errorReceived?.Invoke(this, problem));
                    return;
                }
                run.prepared = true;
                run.urlLength = defaultUrlLength;
                if (run.playWhenPrepared) { run.playWhenPrepared = false; run.playing = true; run.startPending = true; }
                Engine.Callback(() => run.prepareCompleted?.Invoke(this));
                return;
            }
            if (run.playing && !run.paused)
            {
                if (run.startPending) { run.startPending = false; Engine.Callback(() => run.started?.Invoke(this)); }
                if (!run.playing || run.paused) return;
                run.time += Engine.FrameTime * playbackSpeed;
                double end = length;
                if (run.time >= end)
                {
                    if (isLooping && end > 0) run.time %= end;
                    else { run.time = end; run.playing = false; }
                    Engine.Callback(() => run.loopPointReached?.Invoke(this));
                }
            }
            if (!run.preparing && !run.playing) running.Remove(this);
        }
    }
}

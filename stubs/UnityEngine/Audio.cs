// Stand-in for Unity's AudioSource and the audio mixer (UnityEngine.Audio.AudioMixer, AudioMixerGroup): own code, written from
// the documented behaviour. No sound is made: a source plays for its clip's length of unscaled time, and every play is reported
// through StandIn.AudioEvents so the host can print it.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // Playback of the clip: position at the last mark, the unscaled time of that mark, and the state.
        [NonSerialized] bool playing, paused;
        [NonSerialized] float markPosition, markTime;
        // One-shots: the unscaled time the last one ends (or, while paused, the time left).
        [NonSerialized] float oneShotEnd, oneShotLeft;

        static float Now => Time.unscaledTime;
        float Rate => Math.Abs(pitch);

        /// <summary>Seconds into the clip (looping clips wrap).</summary>
        public float time
        {
            get
            {
                float pos = markPosition + (playing && !paused ? (Now - markTime) * Rate : 0f);
                float len = clip != null ? clip.length : 0f;
                if (loop && len > 0f) pos %= len;
                return len > 0f ? Math.Min(pos, len) : 0f;
            }
            set { markPosition = Math.Max(0f, value); markTime = Now; }
        }

        /// <summary>True while the clip plays (its length, or forever when looping) or a one-shot is still sounding; false while paused.</summary>
        public bool isPlaying
        {
            get
            {
                if (paused) return false;
                if (oneShotEnd > Now) return true;
                if (!playing || clip == null) return false;
                return loop || markPosition + (Now - markTime) * Rate < clip.length;
            }
        }

        /// <summary>Plays the clip from the start.</summary>
        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            markPosition = 0f;
            markTime = Now;
            StandIn.AudioEvents.Raise(clip);
        }

        /// <summary>Plays a clip once on top of whatever this source is playing, without changing its clip.</summary>
        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null) return;
            float end = Rate > 0f ? Now + oneShot.length / Rate : float.MaxValue;
            oneShotEnd = Math.Max(oneShotEnd, end);
            StandIn.AudioEvents.Raise(oneShot);
        }

        public void Stop()
        {
            playing = paused = false;
            markPosition = 0f;
            oneShotEnd = oneShotLeft = 0f;
        }

        public void Pause()
        {
            if (paused || !isPlaying) return;
            markPosition = markPosition + (Now - markTime) * Rate;
            oneShotLeft = Math.Max(0f, oneShotEnd - Now);
            oneShotEnd = 0f;
            paused = true;
        }


        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer asset: its exposed parameters hold the values set on them.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    /// <summary>A mixer group that sources send their output to.</summary>
    public class AudioMixerGroup : Object
    {
    }
}

namespace StandIn
{
    /// <summary>Reports every clip that starts playing, for the host to print.</summary>
    public static class AudioEvents
    {
        public static event Action<string> Played;
        internal static void Raise(UnityEngine.AudioClip c) => Played?.Invoke(c.name);
    }
}

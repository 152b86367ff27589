// Stand-in for Unity's ParticleSystem and the modules the game touches: own code, written from the documented behaviour.
// Nothing is simulated or drawn: the system holds its play state and settings, and records each particle given by Emit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>A particle given by Emit: where (world space), how big and what colour it started.</summary>
        public struct Particle
        {
            public Vector3 position;
            public float startSize;
            public Color32 startColor;
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        /// <summary>The main settings; writes go straight to the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float startSizeMultiplier { get => ps.startSize; set => ps.startSize = value; }
            public float startLifetimeMultiplier { get => ps.startLifetime; set => ps.startLifetime = value; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            /// <summary>Whether the system emits on its own while playing (Emit works either way).</summary>
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public float xMultiplier { get => ps.velocity.x; set => ps.velocity.x = value; }
            public float yMultiplier { get => ps.velocity.y; set => ps.velocity.y = value; }
        }

        /// <summary>Starts playing whenever the object becomes active.</summary>
        public bool playOnAwake = true;
        // Settings behind the modules (copied by Instantiate, as a prefab's would be).
        internal float startSize = 1f;
        internal float startLifetime = 5f;
        internal MinMaxGradient startColor = Color.white;
        internal bool emissionEnabled = true;
        internal MinMaxCurve rateOverTime = 10f;
        internal Vector3 shapeScale = Vector3.one;
        internal Vector3 velocity;

        [NonSerialized] bool playing, paused;
        /// <summary>Every particle given by Emit since the last Clear, for the host's dump.</summary>
        public readonly List<Particle> EmittedPoints = new List<Particle>();

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        public bool isPlaying => playing;
        public bool isPaused => paused;

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { playing = paused = false; }

        /// <summary>Play, Stop, Pause and Clear act on this system and, by default, on the systems among its children.</summary>
        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { p.playing = true; p.paused = false; });
        /// <summary>Stops emitting; the particles already given stay.</summary>
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Each(withChildren, p => { p.playing = false; p.paused = false; });
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) => Each(withChildren, p => { if (p.playing) { p.playing = false; p.paused = true; } });
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) => Each(withChildren, p => p.EmittedPoints.Clear());

        /// <summary>Gives count particles now, at the system's world position, with the current start size and colour.</summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
                EmittedPoints.Add(new Particle { position = transform.position, startSize = startSize, startColor = startColor.color });
        }

        void Each(bool withChildren, Action<ParticleSystem> act)
        {
            if (!withChildren) { act(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }
    }
}

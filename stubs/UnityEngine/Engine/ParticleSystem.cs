// Stand-in for UnityEngine (engine): ParticleSystem with its modules (main, emission,
// inheritVelocity, velocityOverLifetime, forceOverLifetime), MinMaxCurve, MinMaxGradient, Burst,
// ParticleSystemCurveMode. Nothing is simulated: the system keeps its
// settings and counts particles. Emit(n) adds n; Play from stopped also emits the bursts set with
// SetBursts; Clear removes them (particles do not die on their own). A system that does not loop
// counts as stopped once its duration has passed since Play. As in Unity, the modules are structs
// over the system, so a module copy writes through to it. Serialized settings: m_playOnAwake,
// m_loop, m_duration, m_maxParticles, m_startColor, m_startSpeed, m_startSize, m_gravityModifier,
// m_emissionEnabled, m_rateOverTime, m_rateOverDistance, m_bursts,
// m_inheritVelocity, m_velocityEnabled, m_velocityX/Y/Z, m_forceEnabled, m_forceX/Y/Z; a MinMaxCurve
// is {m_Mode, m_ConstantMin, m_ConstantMax, m_CurveMultiplier, m_CurveMin, m_CurveMax}.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] private ParticleSystemCurveMode m_Mode;
            [SerializeField] private float m_CurveMultiplier;
            [SerializeField] private AnimationCurve m_CurveMin;
            [SerializeField] private AnimationCurve m_CurveMax;
            [SerializeField] private float m_ConstantMin;
            [SerializeField] private float m_ConstantMax;

            public MinMaxCurve(float constant) : this()
            {
                m_Mode = ParticleSystemCurveMode.Constant;
                m_ConstantMax = constant;
            }

            public MinMaxCurve(float min, float max) : this()
            {
                m_Mode = ParticleSystemCurveMode.TwoConstants;
                m_ConstantMin = min;
                m_ConstantMax = max;
            }

            public MinMaxCurve(float multiplier, AnimationCurve min, AnimationCurve max) : this()
            {
                m_Mode = ParticleSystemCurveMode.TwoCurves;
                m_CurveMultiplier = multiplier;
                m_CurveMin = min;
                m_CurveMax = max;
            }

            public ParticleSystemCurveMode mode { get => m_Mode; set => m_Mode = value; }
            public float constant { get => m_ConstantMax; set => m_ConstantMax = value; }
            public float constantMin { get => m_ConstantMin; set => m_ConstantMin = value; }
            public float constantMax { get => m_ConstantMax; set => m_ConstantMax = value; }

            /// <summary>
            /// The scalar a module's xxxMultiplier reads and writes: the constant, the upper
            /// constant (writing scales both constants) or the curve multiplier.
            /// </summary>
            internal float Multiplier
            {
                get
                {
                    switch (m_Mode)
                    {
                        case ParticleSystemCurveMode.Constant:
                        case ParticleSystemCurveMode.TwoConstants:
                            return m_ConstantMax;
                        default:
                            return m_CurveMultiplier;
                    }
                }
                set
                {
                    switch (m_Mode)
                    {
                        case ParticleSystemCurveMode.Constant:
                            m_ConstantMax = value;
                            break;
                        case ParticleSystemCurveMode.TwoConstants:
                            m_ConstantMin = m_ConstantMax != 0f ? m_ConstantMin * (value / m_ConstantMax) : value;
                            m_ConstantMax = value;
                            break;
                        default:
                            m_CurveMultiplier = value;
                            break;
                    }
                }
            }

            /// <summary>The value at <paramref name="time"/> (0..1), <paramref name="lerpFactor"/> between min and max.</summary>
            public float Evaluate(float time, float lerpFactor = 1f)
            {
                switch (m_Mode)
                {
                    case ParticleSystemCurveMode.Constant:
                        return m_ConstantMax;
                    case ParticleSystemCurveMode.TwoConstants:
                        return Mathf.Lerp(m_ConstantMin, m_ConstantMax, lerpFactor);
                    case ParticleSystemCurveMode.Curve:
                        return m_CurveMax != null ? m_CurveMax.Evaluate(time) * m_CurveMultiplier : 0f;
                    default:
                        float min = m_CurveMin != null ? m_CurveMin.Evaluate(time) : 0f;
                        float max = m_CurveMax != null ? m_CurveMax.Evaluate(time) : 0f;
                        return Mathf.Lerp(min, max, lerpFactor) * m_CurveMultiplier;
                }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            /// <summary>
            /// The color argument is ignored, so the gradient holds no color. Unity keeps it as the
            /// gradient's color.
            /// </summary>
            public MinMaxGradient(Color color) : this()
            {
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        [Serializable]
        public struct Burst
        {
            [SerializeField] private MinMaxCurve m_Count;

            /// <summary>
            /// The time argument is dropped, so every burst counts as firing at once. Unity fires
            /// each burst at its own time in the cycle.
            /// </summary>
            public Burst(float time, short count)
            {
                m_Count = count;
            }

            public MinMaxCurve count { get => m_Count; set => m_Count = value; }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_system;

            internal MainModule(ParticleSystem system)
            {
                m_system = system;
            }

            public MinMaxGradient startColor { get => m_system.m_startColor; set => m_system.m_startColor = value; }
            public MinMaxCurve startSpeed { get => m_system.m_startSpeed; set => m_system.m_startSpeed = value; }
            public float startSpeedMultiplier { get => m_system.m_startSpeed.Multiplier; set => m_system.m_startSpeed.Multiplier = value; }
            public MinMaxCurve startSize { get => m_system.m_startSize; set => m_system.m_startSize = value; }
            public MinMaxCurve gravityModifier { get => m_system.m_gravityModifier; set => m_system.m_gravityModifier = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            /// <summary>Unity's older name of rateOverTime.</summary>
            public MinMaxCurve rate { get => rateOverTime; set => rateOverTime = value; }

            public MinMaxCurve rateOverTime { get => m_system.m_rateOverTime; set => m_system.m_rateOverTime = value; }
            public float rateOverTimeMultiplier { get => m_system.m_rateOverTime.Multiplier; set => m_system.m_rateOverTime.Multiplier = value; }
            public MinMaxCurve rateOverDistance { get => m_system.m_rateOverDistance; set => m_system.m_rateOverDistance = value; }

            public void SetBursts(Burst[] bursts, int size)
            {
                var copy = new Burst[Math.Min(size, bursts.Length)];
                Array.Copy(bursts, copy, copy.Length);
                m_system.m_bursts = copy;
            }
        }

        public struct InheritVelocityModule
        {
            private readonly ParticleSystem m_system;

            internal InheritVelocityModule(ParticleSystem system)
            {
                m_system = system;
            }

            public MinMaxCurve curve { get => m_system.m_inheritVelocity; set => m_system.m_inheritVelocity = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_system;

            internal VelocityOverLifetimeModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled { get => m_system.m_velocityEnabled; set => m_system.m_velocityEnabled = value; }
            public MinMaxCurve x { get => m_system.m_velocityX; set => m_system.m_velocityX = value; }
            public MinMaxCurve y { get => m_system.m_velocityY; set => m_system.m_velocityY = value; }
            public MinMaxCurve z { get => m_system.m_velocityZ; set => m_system.m_velocityZ = value; }
            public float xMultiplier { get => m_system.m_velocityX.Multiplier; set => m_system.m_velocityX.Multiplier = value; }
            public float yMultiplier { get => m_system.m_velocityY.Multiplier; set => m_system.m_velocityY.Multiplier = value; }
            public float zMultiplier { get => m_system.m_velocityZ.Multiplier; set => m_system.m_velocityZ.Multiplier = value; }
        }

        public struct ForceOverLifetimeModule
        {
            private readonly ParticleSystem m_system;

            internal ForceOverLifetimeModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled { get => m_system.m_forceEnabled; set => m_system.m_forceEnabled = value; }
            public MinMaxCurve x { get => m_system.m_forceX; set => m_system.m_forceX = value; }
            public MinMaxCurve y { get => m_system.m_forceY; set => m_system.m_forceY = value; }
            public MinMaxCurve z { get => m_system.m_forceZ; set => m_system.m_forceZ = value; }
        }

        private enum State
        {
            Stopped,
            Playing,
            Paused
        }

        [SerializeField] private bool m_playOnAwake = true;
        [SerializeField] private bool m_loop = true;
        [SerializeField] private float m_duration = 5f;
        [SerializeField] private int m_maxParticles = 1000;
        [SerializeField] private MinMaxGradient m_startColor = new MinMaxGradient(Color.white);
        [SerializeField] private MinMaxCurve m_startSpeed = new MinMaxCurve(5f);
        [SerializeField] private MinMaxCurve m_startSize = new MinMaxCurve(1f);
        [SerializeField] private MinMaxCurve m_gravityModifier = new MinMaxCurve(0f);
        [SerializeField] private bool m_emissionEnabled = true;
        [SerializeField] private MinMaxCurve m_rateOverTime = new MinMaxCurve(10f);
        [SerializeField] private MinMaxCurve m_rateOverDistance = new MinMaxCurve(0f);
        [SerializeField] private Burst[] m_bursts = new Burst[0];
        [SerializeField] private MinMaxCurve m_inheritVelocity = new MinMaxCurve(0f);
        [SerializeField] private bool m_velocityEnabled;
        [SerializeField] private MinMaxCurve m_velocityX = new MinMaxCurve(0f);
        [SerializeField] private MinMaxCurve m_velocityY = new MinMaxCurve(0f);
        [SerializeField] private MinMaxCurve m_velocityZ = new MinMaxCurve(0f);
        [SerializeField] private bool m_forceEnabled;
        [SerializeField] private MinMaxCurve m_forceX = new MinMaxCurve(0f);
        [SerializeField] private MinMaxCurve m_forceY = new MinMaxCurve(0f);
        [SerializeField] private MinMaxCurve m_forceZ = new MinMaxCurve(0f);

        private bool m_stateSet;
        private State m_state;
        private float m_playTime;
        private int m_particleCount;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public InheritVelocityModule inheritVelocity => new InheritVelocityModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule(this);

        /// <summary>
        /// Before any Play/Stop/Pause call the system plays when playOnAwake is set. A system that
        /// does not loop stops once its duration has passed since Play.
        /// </summary>
        private State CurrentState
        {
            get
            {
                if (!m_stateSet)
                {
                    return m_playOnAwake ? State.Playing : State.Stopped;
                }
                if (m_state == State.Playing && !m_loop && Time.time - m_playTime >= m_duration)
                {
                    return State.Stopped;
                }
                return m_state;
            }
        }

        public bool isPaused => CurrentState == State.Paused;

        /// <summary>Particles alive: emitted since the last Clear, up to maxParticles.</summary>
        public int particleCount => m_particleCount;

        /// <summary>Every particle emitted since creation (stand-in only).</summary>
        public int emittedCount { get; private set; }

        public void Emit(int count)
        {
            if (count <= 0)
            {
                return;
            }
            emittedCount += count;
            m_particleCount = Math.Min(m_maxParticles, m_particleCount + count);
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                bool fromStop = system.CurrentState == State.Stopped || !system.m_stateSet;
                system.SetState(State.Playing);
                if (fromStop)
                {
                    system.m_playTime = Time.time;
                }
                // All bursts are emitted at Play in one step, each with its count evaluated at
                // time 0. Unity spreads bursts over the cycle by their times and repeats them
                // while the system loops.
                if (fromStop && system.m_emissionEnabled)
                {
                    foreach (Burst burst in system.m_bursts)
                    {
                        system.Emit(Mathf.RoundToInt(burst.count.Evaluate(0f)));
                    }
                }
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.SetState(State.Paused);
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.m_particleCount = 0;
            }
        }

        private void SetState(State state)
        {
            m_state = state;
            m_stateSet = true;
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren)
            {
                return new[] { this };
            }
            var systems = new List<ParticleSystem> { this };
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (child != this)
                {
                    systems.Add(child);
                }
            }
            return systems;
        }
    }
}

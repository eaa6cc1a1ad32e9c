// Stand-in for DOTween (not the library): tweens, sequences and the engine that runs them. Every
// tween plays as soon as it is made, on the engine stand-in's frames: UnityEngine.Player raises
// frameUpdate once a frame after the scripts' Update, and each running tween then moves on by
// Time.deltaTime. A tween takes its start value when it first runs (a tween nested in a Sequence:
// when the sequence reaches it), so consecutive tweens of one value follow on from each other.
// A tween whose target has been destroyed stops silently; a killed tween changes nothing more.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>The curve a tween's progress follows. Without SetEase a tween uses OutQuad.</summary>
    public enum Ease
    {
        /// <summary>The default: fast first, slowing down (1 - (1 - t)^2).</summary>
        OutQuad,
        /// <summary>Slow first, speeding up (t^2).</summary>
        InQuad
    }

    public enum LoopType
    {
        /// <summary>Each loop runs the other way: forwards, backwards, forwards, ...</summary>
        Yoyo
    }

    public static class DOTween
    {
        /// <summary>A new, empty sequence, already playing; fill it with Append and Insert.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public abstract class Tween
    {
        /// <summary>Slack on time comparisons, so sums of float frame times still reach the end.</summary>
        internal const float Epsilon = 0.0001f;

        internal bool m_killed;
        internal bool m_complete;
        internal bool m_started;
        internal float m_elapsed;
        internal Sequence m_owner;

        internal Tween()
        {
            TweenEngine.Add(this);
        }

        /// <summary>Stops the tween where it is; it changes nothing more. Never touches the target.</summary>
        internal void Kill()
        {
            if (m_killed)
            {
                return;
            }
            m_killed = true;
            OnKill();
            TweenEngine.Remove(this);
        }

        internal virtual void OnKill()
        {
        }

        /// <summary>How long the tween lasts inside a sequence.</summary>
        internal abstract float Span { get; }

        /// <summary>
        /// Puts the tween at the given time since it began (never earlier than before). Returns true
        /// once it is over: completed, killed, or its target destroyed.
        /// </summary>
        internal bool Goto(float time)
        {
            if (m_killed || m_complete)
            {
                return true;
            }
            if (!TargetAlive())
            {
                Kill();
                return true;
            }
            if (!m_started)
            {
                m_started = true;
                Startup();
            }
            if (Apply(Math.Max(0f, time)))
            {
                m_complete = true;
                TweenEngine.Remove(this);
            }
            return m_complete;
        }

        internal abstract bool TargetAlive();

        /// <summary>Called once, on the tween's first step: takes the start values.</summary>
        internal abstract void Startup();

        /// <summary>Sets the target for the given time; returns true when the time is at the end.</summary>
        internal abstract bool Apply(float time);
    }

    /// <summary>A tween of one value of one target, from the value it has at the start to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object m_target;
        private readonly float m_duration;
        private readonly Action m_startup;
        private readonly Action<float> m_set;
        private Ease m_ease = Ease.OutQuad;
        private int m_loops = 1;

        /// <summary>
        /// startup takes the target's start value; set puts the target at a fraction of the way
        /// from the start value (0) to the end value (1).
        /// </summary>
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> set)
        {
            m_target = target;
            m_duration = Math.Max(0f, duration);
            m_startup = startup;
            m_set = set;
        }

        public Tweener SetEase(Ease ease)
        {
            m_ease = ease;
            return this;
        }

        /// <summary>Plays the tween `loops` times (-1 = forever), each loop the other way round.</summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            m_loops = loops < 0 ? -1 : Math.Max(1, loops);
            return this;
        }

        /// <summary>Inside a sequence a forever-looping tween counts as a single loop.</summary>
        internal override float Span
        {
            get { return m_duration * (m_loops < 0 ? 1 : m_loops); }
        }

        internal void PlayOnceInSequence()
        {
            if (m_loops < 0)
            {
                m_loops = 1;
            }
        }

        internal override bool TargetAlive()
        {
            return m_target != null;
        }

        internal override void Startup()
        {
            m_startup();
        }

        internal override bool Apply(float time)
        {
            if (m_duration <= 0f || (m_loops > 0 && time >= m_duration * m_loops - Epsilon))
            {
                // The end: forwards after an odd number of loops, back at the start after an even one.
                m_set(m_loops > 0 && m_loops % 2 == 0 ? 0f : 1f);
                return true;
            }
            float loop = (float)Math.Floor(time / m_duration);
            float t = Math.Min(1f, (time - loop * m_duration) / m_duration);
            bool backwards = ((long)loop) % 2 == 1;
            m_set(Evaluate(m_ease, backwards ? 1f - t : t));
            return false;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    /// <summary>Tweens on one timeline: appended ones one after another, inserted ones at their time.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> m_tweens = new List<Tween>();
        private readonly List<float> m_starts = new List<float>();
        private float m_duration;

        internal Sequence()
        {
        }

        /// <summary>Adds the tween at the current end of the sequence.</summary>
        public Sequence Append(Tween t)
        {
            return Insert(m_duration, t);
        }

        /// <summary>Adds the tween at the given time from the start of the sequence.</summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t == this || t.m_owner != null || t.m_killed || t.m_started)
            {
                Debug.LogWarning("DOTween: a tween that is missing, killed, already running or in a sequence cannot be added to a sequence");
                return this;
            }
            t.m_owner = this;
            TweenEngine.Remove(t);
            Tweener tweener = t as Tweener;
            if (tweener != null)
            {
                tweener.PlayOnceInSequence();
            }
            atPosition = Math.Max(0f, atPosition);
            // Kept in order of start time (equal starts in the order added), so a tween that
            // follows another one on the same value takes its start value after that one has ended.
            int i = m_starts.Count;
            while (i > 0 && m_starts[i - 1] > atPosition)
            {
                i--;
            }
            m_tweens.Insert(i, t);
            m_starts.Insert(i, atPosition);
            m_duration = Math.Max(m_duration, atPosition + t.Span);
            return this;
        }

        internal override float Span
        {
            get { return m_duration; }
        }

        internal override void OnKill()
        {
            foreach (Tween t in m_tweens)
            {
                t.Kill();
            }
        }

        internal override bool TargetAlive()
        {
            return true;
        }

        internal override void Startup()
        {
        }

        internal override bool Apply(float time)
        {
            bool allOver = true;
            for (int i = 0; i < m_tweens.Count; i++)
            {
                Tween t = m_tweens[i];
                if (t.m_killed || t.m_complete)
                {
                    continue;
                }
                if (time + Epsilon >= m_starts[i])
                {
                    if (!t.Goto(time - m_starts[i]))
                    {
                        allOver = false;
                    }
                }
                else
                {
                    allOver = false;
                }
            }
            return allOver || time >= m_duration - Epsilon;
        }
    }

    /// <summary>Runs the playing tweens once a frame, hooked on UnityEngine.Player.frameUpdate.</summary>
    internal static class TweenEngine
    {
        private static readonly List<Tween> s_running = new List<Tween>();
        private static bool s_hooked;

        internal static void Add(Tween t)
        {
            if (!s_hooked)
            {
                s_hooked = true;
                Player.frameUpdate += Step;
            }
            s_running.Add(t);
        }

        internal static void Remove(Tween t)
        {
            s_running.Remove(t);
        }

        private static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in s_running.ToArray())
            {
                if (t.m_killed || t.m_complete || t.m_owner != null)
                {
                    s_running.Remove(t);
                    continue;
                }
                try
                {
                    t.m_elapsed += dt;
                    t.Goto(t.m_elapsed);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill();
                }
            }
        }
    }
}

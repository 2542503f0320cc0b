// Stand-in for DOTween (DG.Tweening): a small working replacement for the tweens and sequences the
// game calls. Each frame step moves them on by the scaled frame time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Moves one value from where it stands when the tween starts.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly Func<T1> m_Getter;
        private readonly Action<T1> m_Setter;
        private readonly Func<T1, float, T1> m_Lerp;
        private T1 m_Start;
        private bool m_Started;

        internal TweenerCore(object target, float duration, Func<T1> getter, Action<T1> setter, Func<T1, float, T1> lerp)
        {
            m_Target = target;
            m_Duration = duration;
            m_Getter = getter;
            m_Setter = setter;
            m_Lerp = lerp;
        }

        internal override void Goto(float time)
        {
            if (!m_Started)
            {
                m_Start = m_Getter();
                m_Started = true;
            }
            m_Setter(m_Lerp(m_Start, m_Duration > 0 ? EaseValue(time / m_Duration) : 1));
        }

        internal override void Rewind()
        {
            if (m_Started)
            {
                m_Setter(m_Start);
            }
            base.Rewind();
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutBounce }

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration;
        internal bool m_Playing = true;
        private Ease m_Ease = Ease.OutQuad;
        private int m_Loops = 1;
        private int m_CompletedLoops;
        private float m_Elapsed;
        private bool m_AutoKill = true;
        private TweenCallback m_OnComplete;

        internal Tween()
        {
            DOTween.s_Tweens.Add(this);
        }

        /// <summary>-1 loops for ever.</summary>
        public Tween SetLoops(int loops)
        {
            m_Loops = loops;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        /// <summary>A tween that is not auto-killed stays when complete, so it can be restarted.</summary>
        public Tween SetAutoKill(bool autoKill)
        {
            m_AutoKill = autoKill;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        /// <summary>Places the tween at this time of its loop.</summary>
        internal abstract void Goto(float time);

        internal virtual void Rewind()
        {
            m_Elapsed = 0;
            m_CompletedLoops = 0;
            OnLoop();
        }

        internal virtual void OnLoop()
        {
        }

        internal void Advance(float deltaTime)
        {
            float to = m_Elapsed + deltaTime;
            while (true)
            {
                m_Elapsed = Math.Min(to, m_Duration);
                Goto(m_Elapsed);
                if (to < m_Duration)
                {
                    return;
                }
                m_CompletedLoops++;
                if (m_Loops >= 0 && m_CompletedLoops >= m_Loops)
                {
                    m_Playing = false;
                    if (m_AutoKill)
                    {
                        DOTween.s_Tweens.Remove(this);
                    }
                    m_OnComplete?.Invoke();
                    return;
                }
                to -= m_Duration;
                m_Elapsed = 0;
                OnLoop();
                if (m_Duration <= 0)
                {
                    return;
                }
            }
        }

        internal float EaseValue(float t)
        {
            switch (m_Ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
                    if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
                    return n * (t -= 2.625f / d) * t + 0.984375f;
                default:
                    return t * (2 - t);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float m_Start;
            public Tween m_Tween;
            public TweenCallback m_Callback;
            public bool m_Fired;
        }

        private readonly List<Item> m_Items = new List<Item>();

        public Sequence Append(Tween tween)
        {
            DOTween.s_Tweens.Remove(tween);
            m_Items.Add(new Item { m_Start = m_Duration, m_Tween = tween });
            m_Duration += tween.m_Duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_Duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_Items.Add(new Item { m_Start = m_Duration, m_Callback = callback });
            return this;
        }

        /// <summary>
        /// The sequence's own ease is never applied: items get the raw time. This matches only the
        /// Linear ease that DOTween gives sequences by default.
        /// </summary>
        internal override void Goto(float time)
        {
            foreach (Item item in m_Items)
            {
                if (time < item.m_Start)
                {
                    continue;
                }
                if (item.m_Tween != null)
                {
                    // Only the first loop of a nested tween is played, and its OnComplete is never
                    // called, unlike DOTween, which runs both inside the sequence.
                    item.m_Tween.Goto(Math.Min(time - item.m_Start, item.m_Tween.m_Duration));
                }
                else if (!item.m_Fired)
                {
                    item.m_Fired = true;
                    item.m_Callback();
                }
            }
        }

        internal override void OnLoop()
        {
            foreach (Item item in m_Items)
            {
                item.m_Fired = false;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Playing)
                {
                    tween.Advance(deltaTime);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v,
                (start, t) => new Vector2(start.x, start.y + (endValue - start.y) * t));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // Each euler angle is interpolated straight, so 350 to 10 turns through 340 degrees.
            // DOTween's default rotate mode takes the shortest way.
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v,
                (start, t) => new Vector3(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t, start.z + (endValue.z - start.z) * t));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, duration, () => target.color, c => target.color = c,
                (start, t) => new Color(start.r, start.g, start.b, start.a + (endValue - start.a) * t));
        }

        /// <summary>Rewinds the target's tweens to their start and plays them again.</summary>
        public static int DORestart(this Component target)
        {
            return ForTarget(target, tween =>
            {
                tween.Rewind();
                tween.m_Playing = true;
            });
        }

        public static int DOPause(this Component target)
        {
            return ForTarget(target, tween => tween.m_Playing = false);
        }

        private static int ForTarget(Component target, Action<Tween> action)
        {
            List<Tween> tweens = DOTween.s_Tweens.FindAll(t => ReferenceEquals(t.m_Target, target));
            tweens.ForEach(action);
            return tweens.Count;
        }
    }
}

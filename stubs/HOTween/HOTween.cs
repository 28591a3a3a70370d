// Stand-in for HOTween (Holoville): HOTween.To over frames, TweenParms, PlugVector3Path, the easing equations
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
    // 游戏用到的缓动（编号同 HOTween）
    public enum EaseType
    {
        Linear = 0,
        EaseInQuad = 4, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic
    }

    public enum PathType { Curved }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, ABSTweenPlugin>> m_Props = new List<KeyValuePair<string, ABSTweenPlugin>>();
        internal EaseType m_Ease = EaseType.EaseOutQuad;
        internal TweenDelegate.TweenCallback m_OnStepComplete;

        public TweenParms Prop(string p_propName, ABSTweenPlugin p_plugin)
        {
            m_Props.Add(new KeyValuePair<string, ABSTweenPlugin>(p_propName, p_plugin));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            m_Ease = p_easeType;
            return this;
        }

        public TweenParms OnStepComplete(TweenDelegate.TweenCallback p_function)
        {
            m_OnStepComplete = p_function;
            return this;
        }
    }

    /// <summary>
    /// Unlike HOTween's Tweener, which can be paused, rewound or killed, this one only runs forward
    /// until it finishes or its target is destroyed.
    /// </summary>
    public class Tweener
    {
        readonly object m_Target;
        readonly float m_Duration;
        readonly TweenParms m_Parms;
        readonly List<Action<object>> m_Setters = new List<Action<object>>();
        float m_Elapsed;
        bool m_Done;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            m_Target = target;
            m_Duration = duration;
            m_Parms = parms;
            foreach (KeyValuePair<string, ABSTweenPlugin> p in parms.m_Props)
            {
                PropertyInfo pi = target.GetType().GetProperty(p.Key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                FieldInfo fi = target.GetType().GetField(p.Key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                m_Setters.Add(pi != null ? v => pi.SetValue(target, v) : v => fi.SetValue(target, v));
            }
        }

        // 走一帧；走完或目标已销毁时返回 true
        internal bool F_Step(float dt)
        {
            if (m_Done || m_Target is UnityEngine.Object o && o == null) return true;
            m_Elapsed += dt;
            float t = m_Duration > 0f ? Math.Min(m_Elapsed / m_Duration, 1f) : 1f;
            float e = Easing.Evaluate(m_Parms.m_Ease, t);
            for (int i = 0; i < m_Setters.Count; i++) m_Setters[i](m_Parms.m_Props[i].Value.F_GetValue(e));
            if (t < 1f) return false;
            m_Done = true;
            // There are no loops, so OnStepComplete fires once at the end, where HOTween fires it
            // after each completed loop cycle.
            if (m_Parms.m_OnStepComplete != null) m_Parms.m_OnStepComplete();
            return true;
        }
    }

    public static class HOTween
    {
        static HOTweenRunner s_Runner;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            // 引擎重置世界后驱动物体已不在，重新建
            if (s_Runner == null)
            {
                GameObject go = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<HOTweenRunner>();
            }
            Tweener tw = new Tweener(p_target, p_duration, p_parms);
            s_Runner.m_Tweens.Add(tw);
            return tw;
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    // 每帧推动所有补间的隐藏物体
    public class HOTweenRunner : MonoBehaviour
    {
        internal readonly List<Tweener> m_Tweens = new List<Tweener>();

        void Update()
        {
            foreach (Tweener tw in m_Tweens.ToArray())
                if (tw.F_Step(Time.deltaTime)) m_Tweens.Remove(tw);
        }
    }

    // 标准缓动公式（幂函数）：In，Out 由 In 翻转，InOut 由两半拼接
    internal static class Easing
    {
        internal static float Evaluate(EaseType type, float t)
        {
            int k = (int)type - (int)EaseType.EaseInQuad;
            if (k < 0) return t;
            int power = k / 3 + 2;
            switch (k % 3)
            {
                case 0: return (float)Math.Pow(t, power);
                case 1: return 1f - (float)Math.Pow(1f - t, power);
                default: return t < 0.5f ? (float)Math.Pow(2f * t, power) / 2f : 1f - (float)Math.Pow(2f - 2f * t, power) / 2f;
            }
        }
    }
}

namespace Holoville.HOTween.Plugins.Core
{
    public abstract class ABSTweenPlugin
    {
        // factor: 缓动后的进度 0..1
        internal abstract object F_GetValue(float factor);
    }
}

namespace Holoville.HOTween.Plugins
{
    // 沿路径走，按长度取点：过各点的 Catmull-Rom 曲线
    public class PlugVector3Path : ABSTweenPlugin
    {
        readonly List<Vector3> m_Points = new List<Vector3>();
        readonly List<float> m_Lengths = new List<float>();

        public PlugVector3Path(Vector3[] p_path, PathType p_type)
        {
            int n = p_path.Length, steps = 20;
            m_Points.Add(p_path[0]);
            m_Lengths.Add(0f);
            for (int i = 0; i < n - 1; i++)
            {
                Vector3 p0 = i > 0 ? p_path[i - 1] : p_path[0] * 2f - p_path[1];
                Vector3 p3 = i < n - 2 ? p_path[i + 2] : p_path[n - 1] * 2f - p_path[n - 2];
                for (int s = 1; s <= steps; s++)
                {
                    float u = (float)s / steps;
                    Vector3 pt = CatmullRom(p0, p_path[i], p_path[i + 1], p3, u);
                    m_Lengths.Add(m_Lengths[m_Lengths.Count - 1] + (pt - m_Points[m_Points.Count - 1]).magnitude);
                    m_Points.Add(pt);
                }
            }
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
        {
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
        }

        internal override object F_GetValue(float factor)
        {
            float d = factor * m_Lengths[m_Lengths.Count - 1];
            int k = 1;
            while (k < m_Lengths.Count - 1 && m_Lengths[k] < d) k++;
            if (k >= m_Points.Count) return m_Points[0];
            float seg = m_Lengths[k] - m_Lengths[k - 1];
            float f = seg > 0f ? (d - m_Lengths[k - 1]) / seg : 1f;
            return m_Points[k - 1] + (m_Points[k] - m_Points[k - 1]) * f;
        }
    }
}

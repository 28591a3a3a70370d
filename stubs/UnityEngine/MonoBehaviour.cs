// Unity engine stand-in: MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal List<InvokeEntry> m_Invokes = new List<InvokeEntry>();

        #region 协程
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(routine);
            m_Coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines) c.m_Done = true; m_Coroutines.Clear(); }
        #endregion

        #region Invoke
        public void Invoke(string methodName, float time) { m_Invokes.Add(new InvokeEntry { m_Name = methodName, m_Time = Time.time + time }); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(e => e.m_Name == methodName); }

        internal void RunInvokes()
        {
            foreach (InvokeEntry e in m_Invokes.ToArray())
            {
                if (m_Destroyed || !m_Invokes.Contains(e) || e.m_Time > Time.time + 1e-4f) continue;
                m_Invokes.Remove(e);
                MethodInfo m = Reflect.Message(GetType(), e.m_Name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + e.m_Name + " couldn't be called.");
                else Engine.Guard(() => Reflect.Call(this, m, null));
            }
        }
        #endregion

        internal void RunCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) if (!c.m_Done && !m_Destroyed) c.Step();
            m_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal void StopAll() { StopAllCoroutines(); m_Invokes.Clear(); }
    }

    internal class InvokeEntry { public string m_Name; public float m_Time; }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal bool m_Done;
        object m_Wait;
        float m_WaitUntil;
        int m_Frame = -1;

        internal Coroutine(IEnumerator routine) { m_Stack.Add(routine); }

        bool Waiting()
        {
            if (m_Wait is WaitForSeconds) return Time.time + 1e-4f < m_WaitUntil;
            if (m_Wait is Coroutine) return !((Coroutine)m_Wait).m_Done;
            if (m_Wait is AsyncOperation) return !((AsyncOperation)m_Wait).isDone;
            if (m_Wait is WWW) return !((WWW)m_Wait).isDone;
            return false;
        }

        // 前进到下一个 yield
        internal void Step()
        {
            if (m_Frame == Time.frameCount || m_Wait != null && Waiting()) return;
            m_Frame = Time.frameCount;
            m_Wait = null;
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack[m_Stack.Count - 1];
                bool more = false;
                Engine.Guard(() => more = top.MoveNext());
                if (m_Done) return;
                if (!more) { m_Stack.RemoveAt(m_Stack.Count - 1); continue; }
                object y = top.Current;
                if (y is IEnumerator) { m_Stack.Add((IEnumerator)y); continue; }
                m_Wait = y;
                if (y is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
            m_Done = true;
        }
    }
}

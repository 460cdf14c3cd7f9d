// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName, value != null ? 1 : -1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(r as IEnumerator, methodName);
        }
        internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            EngineLoop.s_coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) routine.Stop(); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in EngineLoop.s_coroutines) if (c.m_owner == this && c.m_method == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.s_coroutines) if (c.m_owner == this) c.Stop(); }

        public void Invoke(string methodName, float time) => EngineLoop.s_invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1f });
        /// <summary>
        /// A repeat rate of zero or less is accepted here, while Unity throws for rates below
        /// 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.s_invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => EngineLoop.s_invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineLoop.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => EngineLoop.s_invokes.Exists(i => i.owner == this && i.method == methodName);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get { if (m_until < 0f) m_until = Time.realtimeSinceStartup + waitTime; if (Time.realtimeSinceStartup < m_until) return true; m_until = -1f; return false; }
        }
    }

    // A running coroutine: steps its IEnumerator once per frame, waiting on what it yields.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_method;
        internal object m_wait;
        internal float m_until;
        internal bool m_done, m_endOfFrame;
        internal int m_frame = -1;
        internal Coroutine m_child, m_parent;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) { m_owner = owner; m_routine = routine; m_method = method; }

        internal void Stop() { m_done = true; m_child?.Stop(); }
        internal bool Ready()
        {
            switch (m_wait)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= m_until;
                case Coroutine c: return c.m_done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }
        internal void Step()
        {
            m_frame = Time.frameCount;
            m_endOfFrame = false;
            bool more;
            try { more = m_routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { m_done = true; if (m_parent != null && !m_parent.m_done && m_parent.m_wait == this) m_parent.Step(); return; }
            object w = m_routine.Current;
            if (w is IEnumerator ie && !(w is CustomYieldInstruction))
            {
                m_child = new Coroutine(m_owner, ie, null) { m_parent = this };
                EngineLoop.s_coroutines.Add(m_child);
                m_child.Step();
                w = m_child;
            }
            if (w is Coroutine started && started.m_parent == null) started.m_parent = this;
            m_wait = w;
            if (w is WaitForSeconds ws) m_until = Time.time + ws.m_Seconds;
            m_endOfFrame = w is WaitForEndOfFrame;
            if (w is CustomYieldInstruction y) _ = y.keepWaiting;
        }
    }
}

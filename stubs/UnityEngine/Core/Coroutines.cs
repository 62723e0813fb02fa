// Stand-in for the Unity engine: coroutines, yield instructions, AsyncOperation and Invoke, all on game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal Coroutine m_Parent;
        internal Coroutine m_Child;
        internal object m_Wait;
        internal float m_ResumeAt;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool m_AllowSceneActivation = true;
        internal string m_SceneName;
        internal int m_Frames;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get => m_AllowSceneActivation; set => m_AllowSceneActivation = value; }
        /// <summary>
        /// Only handlers added before the operation completes are called here, while Unity calls a
        /// handler added after completion at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Step()
        {
            m_Frames++;
            if (!isDone && progress < 0.9f) progress = 0.9f;
        }

        internal void FinishIfReady()
        {
            if (isDone || m_Frames < 1 || !m_AllowSceneActivation) return;
            Engine.s_PendingLoads.Remove(this);
            if (m_SceneName != null) Engine.LoadSceneNow(m_SceneName);
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }

    internal static class CoroutineScheduler
    {
        internal enum Phase { Update, FixedUpdate, EndOfFrame }

        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Clear() => s_Running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Parent = parent };
            s_Running.Add(c);
            Advance(c);
            return c;
        }

        // Runs the routine to its next yield and records what it waits for.
        private static void Advance(Coroutine c)
        {
            if (c.m_Done) return;
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e)
            {
                Finish(c);
                Engine.ReportException(e);
                return;
            }
            if (c.m_Done) return;
            if (!more) { Finish(c); return; }
            var y = c.m_Routine.Current;
            c.m_Wait = y;
            switch (y)
            {
                case WaitForSeconds w: c.m_ResumeAt = Time.time + w.m_Seconds; break;
                case Coroutine _: break;
                case CustomYieldInstruction _: break;
                case IEnumerator nested:
                    var child = new Coroutine { m_Owner = c.m_Owner, m_Routine = nested, m_Parent = c };
                    s_Running.Add(child);
                    c.m_Child = child;
                    c.m_Wait = child;
                    Advance(child);
                    break;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Running.Remove(c);
            if (c.m_Parent != null && !c.m_Parent.m_Done && ReferenceEquals(c.m_Parent.m_Wait, c))
            {
                // A nested routine that ends resumes its parent at once, as Unity does.
                c.m_Parent.m_Child = null;
                Advance(c.m_Parent);
            }
        }

        private static bool Ready(Coroutine c, Phase phase)
        {
            switch (c.m_Wait)
            {
                case null: return phase == Phase.Update;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= c.m_ResumeAt - 1e-6f;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.FixedUpdate;
                case Coroutine other: return other.m_Parent != c && other.m_Done && phase == Phase.Update;
                case CustomYieldInstruction cy: return phase == Phase.Update && !cy.keepWaiting;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                default: return phase == Phase.Update;
            }
        }

        internal static void Resume(Phase phase)
        {
            foreach (var c in s_Running.ToList())
            {
                if (c.m_Done || c.m_Child != null) continue;
                if (c.m_Owner == null || c.m_Owner.m_Destroyed) { Stop(c); continue; }
                if (!Ready(c, phase)) continue;
                Advance(c);
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null || c.m_Done) return;
            if (c.m_Child != null) Stop(c.m_Child);
            c.m_Done = true;
            s_Running.Remove(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in s_Running.Where(x => ReferenceEquals(x.m_Owner, owner)).ToList()) Stop(c);
        }
    }

    internal static class InvokeScheduler
    {
        private class Entry { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Clear() => s_Entries.Clear();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
            => s_Entries.Add(new Entry { owner = owner, method = method, at = Time.time + time, repeat = repeat });

        internal static void Cancel(MonoBehaviour owner, string method)
            => s_Entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));

        internal static void Run()
        {
            foreach (var e in s_Entries.Where(x => x.at <= Time.time + 1e-6f).OrderBy(x => x.at).ToList())
            {
                if (!s_Entries.Contains(e)) continue;
                if (e.owner == null || e.owner.m_Destroyed) { s_Entries.Remove(e); continue; }
                if (e.repeat > 0f) e.at += e.repeat;
                else s_Entries.Remove(e);
                // A missing method is skipped silently here, while Unity logs an error that the
                // invoked method couldn't be called.
                Engine.CallMessage(e.owner, e.method, null);
            }
        }
    }
}

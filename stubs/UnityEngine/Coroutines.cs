// Stand-in of Unity's coroutines and Invoke: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done, m_EndOfFrame;
        internal int m_ResumeFrame, m_EndOfFrameFrame;
        internal double m_ResumeTime;
        internal Coroutine m_WaitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Waits while keepWaiting is true (checked once per frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_Running = new List<Coroutine>();
        private static bool s_InEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Running) if (co.m_Owner == (object)owner && which(co)) co.m_Done = true;
        }

        /// <summary>Runs the coroutine until its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) Finish(co);
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        co.m_ResumeFrame = Time.frameCount + 1;
                        co.m_ResumeTime = Time.s_Time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_EndOfFrame = true;
                        co.m_EndOfFrameFrame = s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                        return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        co.m_WaitFor = other;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    default:
                        co.m_ResumeFrame = Time.frameCount + 1;
                        co.m_ResumeTime = 0;
                        return;
                }
            }
        }

        /// <summary>Ends the coroutine and resumes at once those that waited for it.</summary>
        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine w in s_Running.ToArray())
            {
                if (w.m_WaitFor != co || w.m_Done) continue;
                w.m_WaitFor = null;
                Advance(w);
            }
        }

        /// <summary>Resumes every coroutine whose wait is over (endOfFrame: those waiting for WaitForEndOfFrame).</summary>
        internal static void Run(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done || !Object.IsAlive(co.m_Owner)) continue;
                if (endOfFrame)
                {
                    if (!co.m_EndOfFrame || co.m_EndOfFrameFrame > Time.frameCount) continue;
                    co.m_EndOfFrame = false;
                }
                else if (co.m_EndOfFrame) continue;
                else if (co.m_WaitFor != null)
                {
                    if (!co.m_WaitFor.m_Done) continue;
                    co.m_WaitFor = null;
                }
                else if (Time.frameCount < co.m_ResumeFrame || Time.s_Time < co.m_ResumeTime - 1e-5) continue;
                Advance(co);
            }
            s_InEndOfFrame = false;
            s_Running.RemoveAll(c => c.m_Done || !Object.IsAlive(c.m_Owner));
        }
    }

    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double due;
            public float rate;
            public bool repeat, cancelled;
        }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Clear() { s_Entries.Clear(); }

        internal static void Add(MonoBehaviour owner, string name, float time, float rate, bool repeat)
        {
            MethodInfo m = EngineLoop.FindMethod(owner.GetType(), name, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            // Here a rate of zero or less turns a repeating invoke into a single call, whereas
            // Unity's InvokeRepeating throws for such a rate.
            s_Entries.Add(new Entry { owner = owner, name = name, method = m, due = Time.s_Time + time, rate = rate, repeat = repeat && rate > 0 });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Entry e in s_Entries) if (e.owner == (object)owner && (name == null || e.name == name)) e.cancelled = true;
        }

        /// <summary>Calls every invoke that is due (a repeating one as many times as its period fits).</summary>
        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                for (int guard = 0; guard < 1000 && !e.cancelled && Object.IsAlive(e.owner) && e.due <= Time.s_Time + 1e-5; guard++)
                {
                    if (e.repeat) e.due += e.rate;
                    else e.cancelled = true;
                    EngineLoop.Call(e.owner, e.method, null);
                }
            }
            s_Entries.RemoveAll(e => e.cancelled || !Object.IsAlive(e.owner));
        }
    }
}

// The engine stand-in's message calls (stands in for Unity's Awake/Start/Update/... messages) and coroutines. Own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    /// <summary>Calls Unity messages by name, on the most derived method of that name (any access level).</summary>
    public static class Lifecycle
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (cache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.ContainsGenericParameters) { m = mi; break; }
                }
                if (m != null) break;
            }
            cache[key] = m;
            return m;
        }

        /// <summary>Calls a parameterless message; an exception is logged, as Unity logs it, and the frame goes on.</summary>
        public static object Call(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m == null) return null;
            return Invoke(m, c, null);
        }

        public static void CallWith(Component c, string message, object arg)
        {
            // Only a one-parameter method with the message's name is found here, so a
            // parameterless declaration of a message such as OnCollisionEnter or OnTriggerEnter2D
            // is never called by CallWith, unlike Unity, which calls either form of these
            // messages.
            MethodInfo m = FindMethod(c.GetType(), message, 1);
            if (m != null) Invoke(m, c, new[] { arg });
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }
    }

    /// <summary>Unity's coroutine scheduler: resumes each coroutine at the phase and time its yield asks for.</summary>
    public static class Coroutines
    {
        public enum Phase { Update, EndOfFrame }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() => running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co) { if (co != null) Finish(co); }
        internal static void StopAll(MonoBehaviour owner)
        {
            for (int i = running.Count - 1; i >= 0; i--)
                if ((object)running[i].owner == owner) Finish(running[i]);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        /// <summary>Runs the coroutine until its next yield and records what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.phase = Phase.Update;
                co.readyFrame = Time.frameCount + 1;
                co.resumeTime = float.NegativeInfinity;
                co.waitFor = null;
                switch (y)
                {
                    case null:
                        return;
                    case WaitForSeconds w:
                        co.resumeTime = Time.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.phase = Phase.EndOfFrame;
                        co.readyFrame = Time.frameCount;
                        return;
                    case CustomYieldInstruction cy:
                        co.waitFor = cy;
                        return;
                    case Coroutine other:
                        if (other.done) continue;
                        co.waitFor = other;
                        return;
                    case AsyncOperation op:
                        co.waitFor = op;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            if (co.phase != phase || Time.frameCount < co.readyFrame) return false;
            switch (co.waitFor)
            {
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
            }
            return Time.time + 1e-5f >= co.resumeTime;
        }

        internal static void Run(Phase phase)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, phase)) Advance(co);
            }
        }
    }

}

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int readyFrame;
        internal float resumeTime;
        internal object waitFor;
        internal StandIn.Coroutines.Phase phase;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
}

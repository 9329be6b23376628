/*
 * Stand-in for Unity's MonoBehaviour and player loop. EngineLoop is the stand-in-only part: the
 * host calls RunFrames to advance the engine. Each frame calls Update on every enabled behaviour,
 * resumes coroutines waiting for the next frame, calls LateUpdate, resumes coroutines waiting for
 * the end of the frame, fires due Invoke calls and carries out the frame's Destroy calls.
 * Start is not sent as a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal MonoBehaviour Owner;
        internal bool AtEndOfFrame;

        internal bool Done => Routines.Count == 0;

        // Runs until the next yield; a yielded IEnumerator runs nested until it ends.
        internal void Step()
        {
            AtEndOfFrame = false;
            while (Routines.Count > 0)
            {
                var top = Routines.Peek();
                if (!top.MoveNext())
                {
                    Routines.Pop();
                    continue;
                }

                if (top.Current is IEnumerator nested)
                {
                    Routines.Push(nested);
                    continue;
                }

                // A yielded Coroutine also just waits one frame here, where Unity waits for that
                // coroutine to finish.
                AtEndOfFrame = top.Current is WaitForEndOfFrame;
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = this };
            coroutine.Routines.Push(routine);
            EngineLoop.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Routines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Invokes.Add(new EngineLoop.PendingInvoke(this, methodName, Time.time + time));
        }

        // Calls the named parameterless instance method, public or not, declared here or on a base.
        internal void Message(string method)
        {
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    info.Invoke(this, null);
                    return;
                }
            }
        }
    }

    /// <summary>Stand-in only: the engine's frame loop, driven by the host.</summary>
    public static class EngineLoop
    {
        internal sealed record PendingInvoke(MonoBehaviour Target, string Method, float Time);

        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
        private static readonly List<Object> ToDestroy = new List<Object>();

        /// <summary>The running coroutines and pending Invoke calls.</summary>
        public static IReadOnlyCollection<object> Pending => Coroutines.Where(c => !c.Done).Cast<object>().Concat(Invokes).ToList();

        internal static void ScheduleDestroy(Object obj) => ToDestroy.Add(obj);

        public static void RunFrames(int frames)
        {
            for (var i = 0; i < frames; i++)
            {
                Time.time += Time.deltaTime;
                Time.frameCount++;

                Send("Update");
                Resume(false);
                Send("LateUpdate");
                Resume(true);

                foreach (var invoke in Invokes.Where(p => p.Time <= Time.time).ToList())
                {
                    Invokes.Remove(invoke);
                    if (invoke.Target != null) invoke.Target.Message(invoke.Method);
                }

                var destroying = ToDestroy.ToList();
                ToDestroy.Clear();
                destroying.ForEach(DestroyNow);
            }
        }

        private static void Send(string message)
        {
            var behaviours = GameObject.All.SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => b != null && b.isActiveAndEnabled))
                behaviour.Message(message);
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.Owner == null || !coroutine.Owner.gameObject.activeInHierarchy) coroutine.Routines.Clear();
                else if (!coroutine.Done && coroutine.AtEndOfFrame == endOfFrame) coroutine.Step();
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;

            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                go.transform.Children.ToList().ForEach(child => DestroyNow(child.gameObject));
                // Destroying sends only OnDisable, here and for a lone behaviour below; Unity
                // would also send OnDestroy.
                foreach (var behaviour in go.Components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
                    behaviour.Message("OnDisable");
                go.Components.ForEach(c => c.m_destroyed = true);
                GameObject.All.Remove(go);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour behaviour && behaviour.isActiveAndEnabled) behaviour.Message("OnDisable");
                component.gameObject.Components.Remove(component);
            }

            obj.m_destroyed = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 1/60 s, so every frame moves Time.time by the same step; Unity's
        /// deltaTime follows the real frame time.
        /// </summary>
        public static float deltaTime { get; } = 1f / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}

// Stand-in for the Unity engine's player loop and coroutines (not the engine). The host advances
// it one frame at a time on simulated time: Start before a script's first Update, Update on every
// active script, then the coroutines that may resume, then the tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int frameCount;

        /// <summary>Advances one frame of Time.deltaTime.</summary>
        private static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    // A Start that returns IEnumerator is only called here, and its returned
                    // routine is dropped rather than run, unlike Unity, which runs such a Start as
                    // a coroutine.
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.yieldFrame < frameCount && !(c.waitFor != null && c.waitFor.KeepWaiting))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Input.EndFrame();
        }

        /// <summary>Runs as many frames as the simulated seconds take.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.Round(seconds / Time.deltaTime); i++)
            {
                Frame();
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        /// <summary>Calls a message found by name on the script's type or its base types, private ones included.</summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(b.GetType(), message)] = m;
            }
            try
            {
                // An exception thrown by a message is rethrown here and ends the rest of the
                // frame, unlike Unity, which logs it and goes on with the other scripts.
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner))
            {
                c.done = true;
            }
        }

        /// <summary>
        /// Runs the routine to its next wait: an IEnumerator runs to its end first, a YieldInstruction
        /// is waited for, any other value waits one frame.
        /// </summary>
        private static void Step(Coroutine c)
        {
            c.waitFor = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    c.done |= c.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitFor = top.Current as YieldInstruction;
                c.waitFor?.Begin();
                c.yieldFrame = frameCount;
                return;
            }
        }
    }

    public class YieldInstruction
    {
        internal virtual void Begin()
        {
        }

        internal virtual bool KeepWaiting
        {
            get { return false; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal YieldInstruction waitFor;
        internal int yieldFrame;
        internal bool done;

        internal override bool KeepWaiting
        {
            get { return !done; }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float seconds;
        private float end;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        internal override void Begin()
        {
            end = Time.time + seconds;
        }

        internal override bool KeepWaiting
        {
            get { return Time.time < end - 0.0001f; }
        }
    }
}

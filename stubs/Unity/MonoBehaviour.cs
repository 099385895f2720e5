// Stands in for UnityEngine.MonoBehaviour and its coroutines (Coroutine, YieldInstruction, WaitForSeconds) and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now; the rest in the frames' coroutine step.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            UnityHost.routines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = UnityHost.FindMethod(GetType(), methodName);
            if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        /// <summary>
        /// Nothing here limits repeatRate, while Unity throws when the repeat rate is not above a
        /// tiny positive bound.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            UnityHost.invokes.Add(new UnityHost.Invocation { owner = this, method = methodName, due = UnityHost.now + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            UnityHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }
    }

    public class YieldInstruction { }

    /// <summary>Resumes the coroutine once this much game time has passed (at the earliest next frame).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitFrame;
        internal double waitTime;
        internal WWW waitWWW;
        internal Coroutine waitCo;

        internal bool Ready()
        {
            if (UnityHost.frame < waitFrame || UnityHost.now < waitTime - 1e-6) return false;
            if (waitCo != null && !waitCo.done) return false;
            if (waitWWW != null) waitWWW.Wait();
            return true;
        }

        /// <summary>Advances to the next yield: null or any other object waits a frame, WaitForSeconds by
        /// time, a WWW until done, a Coroutine until it ends, an IEnumerator runs nested.</summary>
        internal void Step()
        {
            waitFrame = UnityHost.frame + 1; waitTime = 0; waitWWW = null; waitCo = null;
            while (!done)
            {
                if (owner.destroyed) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { UnityHost.Report(e, owner.GetType().Name + " coroutine"); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) waitTime = UnityHost.now + w.seconds;
                else if (y is WWW www) waitWWW = www;
                else if (y is Coroutine c) waitCo = c;
                return;
            }
        }
    }
}

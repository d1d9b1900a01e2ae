// Stand-in for the Unity engine (UnityEngine.Coroutine and the yield instructions): a coroutine advanced by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Step runs the top enumerator on its stack, pushing nested enumerators and popping finished
    /// ones, until a yield that waits; an exception is logged and ends it. Ready never resumes in
    /// the frame of the yield, except for an end-of-frame wait.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Waits (as a nested enumerator) while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, waitEndOfFrame;
        object wait;
        int frame;
        double until;

        /// <summary>Runs until the next yield that waits (a nested enumerator runs at once).</summary>
        internal void Step()
        {
            while (!done)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); done = stack.Count == 0; continue; }
                var y = e.Current;
                if (y is IEnumerator n) { stack.Push(n); continue; }
                wait = y;
                frame = Time.frameCount;
                waitEndOfFrame = y is WaitForEndOfFrame && !PlayerLoop.inEndOfFrame;
                if (y is WaitForSeconds w) until = Time.exactTime + w.seconds - 1e-5;
                return;
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame && (waitEndOfFrame || frame < Time.frameCount);
            if (endOfFrame || frame >= Time.frameCount) return false;
            if (wait is WaitForSeconds) return Time.exactTime >= until;
            if (wait is Coroutine c) return c.done;
            var p = wait?.GetType().GetProperty("isDone");
            return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(wait);
        }
    }
}

// Stand-in for Unity's Coroutine and yield instructions (WaitForSeconds in game time, WaitForEndOfFrame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Nested IEnumerator yields run inside the same coroutine (a stack), so stopping it stops them too.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        float resumeAt;
        int stepFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Step()
        {
            if (done) return;
            stepFrame = Time.frameCount;
            while (true)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                wait = y;
                if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || stepFrame >= Time.frameCount) return false;
            if (wait is WaitForSeconds) return Time.time >= resumeAt - 1e-4f;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            return true;
        }

        // A coroutine waiting on this one (yield return StartCoroutine(...)) goes on in the same frame.
        void Finish()
        {
            Stop();
            foreach (Coroutine c in Engine.coroutines.ToArray())
                if (c.wait == this && !c.done) c.Step();
        }

        internal void Stop()
        {
            if (done) return;
            done = true;
            owner.routines.Remove(this);
            Engine.coroutines.Remove(this);
        }
    }
}

// Stands in for the engine's UnityEngine.Coroutine: a running coroutine that EngineDriver steps; a yielded IEnumerator runs nested, any other value waits a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal float resumeAt;
        internal Coroutine waitFor;
        internal int lastFrame = -1;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            owner = _owner;
            root = _routine;
            stack.Push(_routine);
        }

        internal bool Waiting
        {
            get
            {
                if (waitFor != null)
                {
                    if (!waitFor.done) return true;
                    waitFor = null;
                }
                return Time.time < resumeAt;
            }
        }

        // Runs until the next yield that waits; a yielded IEnumerator runs nested.
        internal void Step()
        {
            lastFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds)
                {
                    resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                    return;
                }
                if (y is Coroutine)
                {
                    waitFor = (Coroutine)y;
                    return;
                }
                if (y is IEnumerator)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                // Any other yielded value, WaitForEndOfFrame included, resumes on a later frame
                // here, whereas Unity resumes WaitForEndOfFrame at the end of the same frame.
                return;
            }
        }
    }
}

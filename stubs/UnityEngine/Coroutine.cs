// Stand-in for UnityEngine's yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame and the
// AsyncOperation of a background scene load; the host's frame loop resumes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;
        internal bool allowActivation = true;

        public float progress
        {
            get { return progressValue; }
        }

        public bool isDone
        {
            get { return done; }
        }

        public bool allowSceneActivation
        {
            get { return allowActivation; }
            set { allowActivation = value; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool AtEndOfFrame
        {
            get { return waitingFor is WaitForEndOfFrame; }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (finished || AtEndOfFrame != endOfFrame)
            {
                return false;
            }
            if (yieldFrame == Time.frameCount && !(waitingFor is Coroutine || waitingFor is AsyncOperation))
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Time.time >= resumeTime;
            }
            if (waitingFor is Coroutine c)
            {
                return c.finished;
            }
            if (waitingFor is AsyncOperation op)
            {
                return op.done;
            }
            return true;
        }

        // Runs the routine to its next yield; nested enumerators run inside it.
        internal void Advance()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object value = top.Current;
                if (value is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = value;
                yieldFrame = Time.frameCount;
                if (value is WaitForSeconds w)
                {
                    resumeTime = Time.time + w.seconds;
                }
                if (value is Coroutine c && c.finished || value is AsyncOperation op && op.done)
                {
                    continue;
                }
                return;
            }
            finished = true;
        }
    }
}

// Stand-in for the Unity engine: coroutines and what they yield. null or any other value waits
// for the next frame, WaitForSeconds for game time, WaitForEndOfFrame for the end of the frame (after
// OnGUI), a Coroutine (or a nested IEnumerator) until it finishes, a WWW until it is done.
using System;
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

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            Routine,
            Poll
        }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal Wait wait;
        internal int eligibleFrame;
        internal double until;
        internal Func<bool> poll;
        private List<Coroutine> waiters;
        private bool running;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Runs the routine up to its next yield. An exception is logged and ends the coroutine.
        /// </summary>
        internal void Advance()
        {
            if (done || running)
            {
                return;
            }
            running = true;
            try
            {
                while (true)
                {
                    bool more;
                    try
                    {
                        more = routine.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        more = false;
                    }
                    if (done)
                    {
                        return;
                    }
                    if (!more)
                    {
                        Finish();
                        return;
                    }
                    if (Schedule(routine.Current))
                    {
                        return;
                    }
                }
            }
            finally
            {
                running = false;
            }
        }

        /// <summary>
        /// Sets what the coroutine waits for; false when it can go on at once (a finished
        /// coroutine was yielded).
        /// </summary>
        private bool Schedule(object yielded)
        {
            Coroutine inner = yielded as Coroutine;
            if (inner == null && yielded is IEnumerator)
            {
                inner = owner.StartCoroutine((IEnumerator)yielded);
            }
            if (inner != null)
            {
                if (inner.done)
                {
                    return false;
                }
                wait = Wait.Routine;
                if (inner.waiters == null)
                {
                    inner.waiters = new List<Coroutine>();
                }
                inner.waiters.Add(this);
                return true;
            }

            eligibleFrame = Engine.frame + 1;
            if (yielded is WaitForSeconds)
            {
                wait = Wait.Seconds;
                until = Engine.time + ((WaitForSeconds)yielded).seconds;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                wait = Wait.EndOfFrame;
                if (Engine.inStep && !Engine.inEndOfFrame)
                {
                    eligibleFrame = Engine.frame;
                }
            }
            else if (yielded is WWW)
            {
                WWW www = (WWW)yielded;
                wait = Wait.Poll;
                poll = () => www.isDone;
            }
            else
            {
                wait = Wait.NextFrame;
            }
            return true;
        }

        /// <summary>
        /// Coroutines that yielded this one go on at once.
        /// </summary>
        private void Finish()
        {
            done = true;
            List<Coroutine> list = waiters;
            waiters = null;
            if (list == null)
            {
                return;
            }
            foreach (Coroutine waiter in list)
            {
                if (!waiter.done && waiter.wait == Wait.Routine)
                {
                    waiter.Advance();
                }
            }
        }

        /// <summary>
        /// Ends the coroutine; those that yielded it go on in the next frame.
        /// </summary>
        internal void Stop()
        {
            done = true;
            List<Coroutine> list = waiters;
            waiters = null;
            if (list == null)
            {
                return;
            }
            foreach (Coroutine waiter in list)
            {
                if (!waiter.done && waiter.wait == Wait.Routine)
                {
                    waiter.wait = Wait.NextFrame;
                    waiter.eligibleFrame = Engine.frame + 1;
                }
            }
        }
    }
}

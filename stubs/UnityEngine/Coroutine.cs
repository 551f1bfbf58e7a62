// Stand-in for the Unity engine: coroutines and what they yield. null or any other value waits
// for the next frame, WaitForSeconds for game time, WaitForEndOfFrame for the end of the frame
// (after OnGUI).
using System;
using System.Collections;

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
            EndOfFrame
        }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal Wait wait;
        internal int eligibleFrame;
        internal double until;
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
            finally
            {
                running = false;
            }
            if (done)
            {
                return;
            }
            if (more)
            {
                Schedule(routine.Current);
            }
            else
            {
                done = true;
            }
        }

        /// <summary>
        /// Sets what the coroutine waits for.
        /// </summary>
        private void Schedule(object yielded)
        {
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
            else
            {
                wait = Wait.NextFrame;
            }
        }

        /// <summary>
        /// Ends the coroutine.
        /// </summary>
        internal void Stop()
        {
            done = true;
        }
    }
}

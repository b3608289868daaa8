/*
 * Wraps a coroutine so it can be paused and stopped: Start hands CallWrapper to TaskManager, which
 * steps the wrapped coroutine while Running holds. Pause and Stop only set flags that the wrapper
 * reads on its next step, and Finished then reports whether Stop ended it.
 */
using System.Collections;

namespace SolnoTec
{
    /// <summary>
    /// Runs a Task's coroutine on the TaskManager once started, holding it while paused, and
    /// reports when it ends, by itself or stopped by hand.
    /// </summary>
    public class TaskState
    {
        /// <summary>
        /// manual is true when Stop ended the run, false when the coroutine ran out.
        /// </summary>
        public delegate void FinishedHandler(bool manual);

        public event FinishedHandler Finished;

        private IEnumerator coroutine;
        private bool stopped;

        public bool Running { get; private set; }

        public bool Paused { get; private set; }

        public TaskState(IEnumerator c, bool autoStart)
        {
            coroutine = c;
        }

        public void Start()
        {
            Running = true;
            TaskManager.Instance.StartTask(CallWrapper());
        }

        public void Stop()
        {
            stopped = true;
            Running = false;
        }

        public void Pause()
        {
            Paused = true;
        }

        public void Unpause()
        {
            Paused = false;
        }

        private IEnumerator CallWrapper()
        {
            while (Running)
            {
                // While paused, the wrapped coroutine is not advanced and the wrapper yields null,
                // checking again on its next step; a null or finished coroutine ends the loop.
                if (Paused)
                    yield return null;
                else if (coroutine != null && coroutine.MoveNext())
                    yield return coroutine.Current;
                else
                    Running = false;
            }
            if (Finished != null)
                Finished(stopped);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace SolnoTec
{
    /// <summary>
    /// MonoBehaviour singleton that executes all Tasks and ThreadedJobs.
    /// </summary>
    public class TaskManager : SingletonComponent<TaskManager>
    {
        // An object to lock on while we modify the queuedTasks
        private System.Object queueLock = new System.Object();

        // Queued tasks that will be started the next Update call
        List<IEnumerator> queuedTasks = new List<IEnumerator>();

        /// <summary>
        /// Only builds the state object; nothing is started here.
        /// </summary>
        public static TaskState CreateTask(IEnumerator coroutine, bool autoStart)
        {
            return new TaskState(coroutine, autoStart);
        }
        public void StartTask(IEnumerator task)
        {
            // Coroutines can be started only from the Unity main thread, so other threads queue
            // theirs.
            if (SettingsManager.Instance.IsMainThread)
            {
                // We're on the UnityEngine thread so we can start a Coroutine directly
                StartCoroutine(task);
            }
            else
            {
                // We're on a different thread and we cannot start a Coroutine
                // We queue the task to be started on the mainthread in the next update
                lock(queueLock)
                {
                    queuedTasks.Add(task);
                }
            }
        }

        /// <summary>
        /// Runs on the main thread each frame, starting the coroutines queued by other threads.
        /// </summary>
        void Update()
        {
            lock(queueLock)
            {
                foreach (var task in queuedTasks)
                {
                    StartCoroutine(task);
                }
                // Clearing inside the same lock means a task queued meanwhile is started either
                // this frame or the next, never lost.
                queuedTasks.Clear();
            }
        }
    }

    /// <summary>
    /// Built with autoStart false, so the wait begins only when Start is called.
    /// </summary>
    public class TimerTask : Task
    {
        public TimerTask(float seconds) :
        base(Timer(seconds), false)
        {

        }

        static IEnumerator Timer(float time)
        {
            yield return new UnityEngine.WaitForSeconds(time);
        }
    }

}

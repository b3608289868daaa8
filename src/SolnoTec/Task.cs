using System.Collections;
using System.Runtime.CompilerServices;

namespace SolnoTec
{

    /// <summary>
    /// A Task we can control that manages the execution of a coroutine
    /// </summary>
    public class Task
    {
        /// <summary>
        /// Every public member forwards to this state object; Running and Paused read it directly.
        /// </summary>
        private TaskState task;

        /// <summary>
        /// Constructors
        /// </summary>
        public Task(IEnumerator coroutine, bool autoStart = true)
        {
            // Subscribing before Start means a finish that happens during Start still reaches
            // TaskFinished.
            task = TaskManager.CreateTask(coroutine, autoStart);
            task.Finished += TaskFinished;
            if (autoStart)
                Start();
        }

        /// <summary>
        /// The manual flag is passed through unchanged from the state object's Finished event.
        /// </summary>
        public delegate void FinishedHandler(bool manual);

        /// <summary>
        /// Finished event
        /// </summary>
        public event FinishedHandler Finished;

        /// <summary>
        /// Returns true if this Task is running.
        /// </summary>
        public bool Running { get { return task.Running; } }

        /// <summary>
        /// Returns true if this Task is paused.
        /// </summary>
        public bool Paused { get { return task.Paused; } }

        /// <summary>
        /// Begins this Task's coroutine.
        /// </summary>
        public void Start() { task.Start(); }

        /// <summary>
        /// Discontinues this Task's coroutine.
        /// </summary>
        public void Stop() { task.Stop(); }

        /// <summary>
        /// Discontinues advancement of this Task's coroutine
        /// until Unpause is called.
        /// </summary>
        /// <seealso cref="Unpause"/>
        public void Pause() { task.Pause(); }

        /// <summary>
        /// Recommences advancement of a paused Task's
        /// coroutine.
        /// </summary>
        /// <seealso cref="Pause"/>
        public void Unpause() { task.Unpause(); }

        /// <summary>
        /// Relays the state object's finish to this Task's subscribers; with none attached nothing
        /// is raised.
        /// </summary>
        private void TaskFinished(bool manual)
        {
            if (Finished != null)
                Finished(manual);
        }
    }

}

/*
 * Checks the Task coroutine wrapper. Count yields once per frame and adds to _steps, which starts
 * at zero in each test because xUnit builds a new instance for every test. The step count
 * therefore shows how far a coroutine ran.
 */
using System.Collections;
using System.Threading;
using SolnoTec;
using UnityEngine;
using Xunit;

public class TaskTests : HostTest
{
    private int _steps;

    private IEnumerator Count(int times)
    {
        for (int i = 0; i < times; i++)
        {
            _steps++;
            yield return null;
        }
    }

    [Fact]
    public void TaskRunsItsCoroutineToTheEndAndReportsNotStoppedByHand()
    {
        bool? manual = null;
        // A task built from just a coroutine starts by itself, and Finished reports false when the
        // coroutine ends on its own.
        var task = new Task(Count(3));
        task.Finished += m => manual = m;

        Host.Run(0.5f);

        Assert.Equal(3, _steps);
        Assert.False(task.Running);
        Assert.False(manual);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TaskPausesResumesAndStopsByHand()
    {
        bool? manual = null;
        // With false, the task waits for Start. Finished reports true after Stop.
        var task = new Task(Count(100), false);
        task.Finished += m => manual = m;
        task.Start();
        Host.Run(0.1f);
        task.Pause();
        int paused = _steps;
        Host.Run(0.5f);
        Assert.Equal(paused, _steps);

        task.Unpause();
        Host.Run(0.1f);
        Assert.True(_steps > paused);
        task.Stop();
        Host.Step();

        Assert.True(manual);
        Assert.False(task.Running);
    }

    [Fact]
    public void TaskStartedOffTheMainThreadRunsFromTheNextFrame()
    {
        // Both singletons are made on the main thread, as in the player.
        Assert.True(SettingsManager.Instance.IsMainThread);
        Assert.NotNull(TaskManager.Instance);
        // A task made on a worker thread has not stepped when that thread ends, and it runs on the
        // host's following frames.
        var worker = new Thread(() => new Task(Count(2)));
        worker.Start();
        worker.Join();
        Assert.Equal(0, _steps);

        Host.Run(0.3f);

        Assert.Equal(2, _steps);
        Assert.Empty(Host.Exceptions);
    }
}

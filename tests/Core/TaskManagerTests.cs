/*
 * Runs a TaskManager on the engine host to check one delayed task and one repeating task.
 */
using System;
using Toolbox.Util;
using UnityEngine;
using Xunit;

namespace Mech.Tests.Core
{
  public class TaskManagerTests : IDisposable
  {
    public TaskManagerTests ()
    {
      EngineHost.Reset();
    }

    public void Dispose ()
    {
      EngineHost.Reset();
    }

    [Fact]
    public void RunsADelayedTaskOnceAndARepeatingTaskWhileItReturnsTrue ()
    {
      TaskManager taskManager = new GameObject().AddComponent<TaskManager>();
      int delayedRuns = 0;
      int repeatedRuns = 0;
      taskManager.AddTask(() => delayedRuns++, 100L);
      // The counter goes 1, 2, 3; the task returns true for 1 and 2 and false at 3, so it runs
      // exactly three times.
      taskManager.AddRepetableTask(() => ++repeatedRuns < 3, 0L);

      EngineHost.RunFrame();
      Assert.Equal(0, delayedRuns);

      EngineHost.RunFor(0.4);
      Assert.Equal(1, delayedRuns);
      Assert.Equal(3, repeatedRuns);
    }
  }
}

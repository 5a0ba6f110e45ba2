using System;
using System.Collections.Generic;
using UnityEngine;

namespace Toolbox.Util
{
  /// <summary>
  /// Runs delayed and repeating tasks on the main thread, from Update. Times are in milliseconds of
  /// game time (Time.time).
  /// </summary>
  public class TaskManager : MonoBehaviour
  {
    private List<ScheduledTask> tasks = new List<ScheduledTask>();

    /// <summary>
    /// Runs the task once, in the first Update at least delayMillis after now.
    /// </summary>
    public void AddTask (Action task, long delayMillis)
    {
      tasks.Add(new ScheduledTask(() =>
      {
        task();
        return false;
      }, Now() + delayMillis, 0));
    }

    /// <summary>
    /// Runs the task every intervalMillis (every frame for 0) for as long as it returns true. The
    /// first run waits one interval unless executeImmediately is set, in which case it comes in the
    /// next Update.
    /// </summary>
    public void AddRepetableTask (Func<bool> task, long intervalMillis, bool executeImmediately = false)
    {
      tasks.Add(new ScheduledTask(task, executeImmediately ? Now() : Now() + intervalMillis, intervalMillis));
    }

    void Update ()
    {
      long now = Now();
      // Tasks added by a running task wait for the next Update.
      List<ScheduledTask> dueTasks = tasks.FindAll(t => t.DueTime <= now);
      foreach (ScheduledTask dueTask in dueTasks)
      {
        bool repeat = false;
        try
        {
          repeat = dueTask.Task();
        }
        catch (Exception e)
        {
          Debug.LogError("Task failed: " + e);
        }

        if (repeat)
        {
          dueTask.DueTime = now + dueTask.IntervalMillis;
        }
        else
        {
          tasks.Remove(dueTask);
        }
      }
    }

    private static long Now ()
    {
      return (long) (Time.time * 1000);
    }

    private class ScheduledTask
    {
      internal readonly Func<bool> Task;
      internal readonly long IntervalMillis;
      internal long DueTime;

      internal ScheduledTask (Func<bool> task, long dueTime, long intervalMillis)
      {
        Task = task;
        DueTime = dueTime;
        IntervalMillis = intervalMillis;
      }
    }
  }
}

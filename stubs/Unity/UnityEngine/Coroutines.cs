// Stand-in for the Unity engine: the coroutine scheduler run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  internal static class Coroutines
  {
    internal enum Stage { Update, FixedUpdate, EndOfFrame }

    static readonly List<Coroutine> running = new List<Coroutine> ();

    internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine)
    {
      if (routine == null)
        return null;
      if (!owner.gameObject.activeInHierarchy || owner.gameObject.isTemplate)
      {
        Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
        return null;
      }
      Coroutine c = new Coroutine { owner = owner, routine = routine };
      running.Add (c);
      Step (c);
      return c;
    }

    internal static void Stop (MonoBehaviour owner, Predicate<Coroutine> match)
    {
      foreach (Coroutine c in running.ToArray ())
        if (c.owner == (object)owner && match (c))
          Finish (c);
    }

    internal static void StopAll (MonoBehaviour owner)
    {
      Stop (owner, c => true);
    }

    internal static void Clear ()
    {
      running.Clear ();
    }

    static void Finish (Coroutine c)
    {
      c.done = true;
      running.Remove (c);
    }

    // Advances one coroutine by one step and records what it waits for.
    static void Step (Coroutine c)
    {
      bool more;
      try
      {
        more = c.routine.MoveNext ();
      }
      catch (Exception e)
      {
        Finish (c);
        Engine.ReportException (e, c.owner);
        return;
      }
      if (!more)
      {
        Finish (c);
        return;
      }
      object y = c.routine.Current;
      IEnumerator nested = y as IEnumerator;
      if (nested != null)
        y = Start (c.owner, nested);
      c.waitFor = y;
      if (y is WaitForSeconds)
        c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
      c.resumeFrame = Time.frameCount + 1;
    }

    static bool Ready (Coroutine c, Stage stage)
    {
      object y = c.waitFor;
      if (y is WaitForEndOfFrame)
        return stage == Stage.EndOfFrame;
      // Resumes at the single FixedUpdate pass the frame loop makes each frame, while Unity's
      // fixed step may come zero or several times per frame.
      if (y is WaitForFixedUpdate)
        return stage == Stage.FixedUpdate;
      if (stage != Stage.Update)
        return false;
      if (y is Coroutine)
        return ((Coroutine)y).done;
      if (Time.frameCount < c.resumeFrame)
        return false;
      if (y is WaitForSeconds)
        return Time.time >= c.resumeTime;
      if (y is WWW)
        return ((WWW)y).isDone;
      if (y is AsyncOperation)
        return ((AsyncOperation)y).isDone;
      return true;
    }

    internal static void Run (Stage stage)
    {
      foreach (Coroutine c in running.ToArray ())
      {
        if (c.done)
          continue;
        if (!Object.IsAlive (c.owner))
        {
          Finish (c);
          continue;
        }
        if (Ready (c, stage))
          Step (c);
      }
    }
  }
}

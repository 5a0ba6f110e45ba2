// Stand-in for the Unity engine: the scene's object lists, the lifecycle messages, destruction and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  internal static class Engine
  {
    static readonly List<GameObject> scene = new List<GameObject> ();
    static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
    static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
    internal static readonly List<Exception> exceptions = new List<Exception> ();
    internal static bool quitPending;
    internal static bool quitCancelled;
    // Set by a plugin stand-in whose own quit (after its submit) no script may cancel.
    internal static bool quitUncancellable;
    internal static bool quitRequested;

    internal static void Register (GameObject go)
    {
      scene.Add (go);
    }

    internal static GameObject[] SceneObjects ()
    {
      return scene.Where (go => !go.destroyed).ToArray ();
    }

    internal static void ReportException (Exception e, Object context)
    {
      lock (exceptions)
        exceptions.Add (e);
      Debug.LogException (e, context);
    }

    // ---- lifecycle ----

    internal static void ComponentAdded (Component c)
    {
      GameObject go = c.gameObject;
      MonoBehaviour mb = c as MonoBehaviour;
      if (go.isTemplate || (object)mb == null)
        return;
      behaviours.Add (mb);
      if (go.activeState)
        Activate (mb);
    }

    static void Activate (MonoBehaviour mb)
    {
      if (!mb.awoken)
      {
        mb.awoken = true;
        Messages.Call (mb, "Awake");
      }
      if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeState)
      {
        mb.enableCalled = true;
        Messages.Call (mb, "OnEnable");
      }
    }

    static void Deactivate (MonoBehaviour mb, bool stopCoroutines)
    {
      if (mb.enableCalled)
      {
        mb.enableCalled = false;
        Messages.Call (mb, "OnDisable");
      }
      if (stopCoroutines)
        Coroutines.StopAll (mb);
    }

    // Called when go's activeSelf or parent changed: sends Awake/OnEnable/OnDisable down the subtree.
    internal static void RefreshActive (GameObject go)
    {
      if (go.isTemplate || go.destroyed)
        return;
      List<GameObject> changed = new List<GameObject> ();
      foreach (Transform t in go.transform.GetComponentsInChildren<Transform> (true))
      {
        GameObject g = t.gameObject;
        bool now = g.activeInHierarchy;
        if (now != g.activeState)
        {
          g.activeState = now;
          changed.Add (g);
        }
      }
      foreach (GameObject g in changed)
        foreach (Component c in g.components.ToArray ())
        {
          MonoBehaviour mb = c as MonoBehaviour;
          if ((object)mb == null || mb.destroyed || g.activeState != g.activeInHierarchy)
            continue;
          if (g.activeState)
            Activate (mb);
          else
            Deactivate (mb, true);
        }
    }

    internal static void RefreshEnabled (Behaviour b)
    {
      MonoBehaviour mb = b as MonoBehaviour;
      if ((object)mb == null || (object)mb.gameObject == null || mb.gameObject.isTemplate || !mb.gameObject.activeState || mb.destroyed)
        return;
      if (mb.enabledFlag)
        Activate (mb);
      else
        Deactivate (mb, false);
    }

    // A cloned or loaded hierarchy joins the scene: register it and wake it if active.
    internal static void Promote (GameObject root)
    {
      Transform[] all = root.transform.GetComponentsInChildren<Transform> (true);
      foreach (Transform t in all)
      {
        t.gameObject.isTemplate = false;
        Register (t.gameObject);
        foreach (Component c in t.gameObject.components)
          if (c is MonoBehaviour)
            behaviours.Add ((MonoBehaviour)c);
      }
      foreach (Transform t in all)
      {
        GameObject g = t.gameObject;
        g.activeState = g.activeInHierarchy;
        if (!g.activeState)
          continue;
        foreach (Component c in g.components.ToArray ())
          if (c is MonoBehaviour && !c.destroyed && g.activeState)
            Activate ((MonoBehaviour)c);
      }
    }

    // ---- destruction ----

    internal static void QueueDestroy (Object obj, float delay)
    {
      if (delay <= 0f)
      {
        if (obj.destroyPending)
          return;
        obj.destroyPending = true;
      }
      destroyQueue.Add (new KeyValuePair<Object, float> (obj, Time.time + delay));
    }

    internal static void DestroyNow (Object obj)
    {
      if (!Object.IsAlive (obj))
        return;
      GameObject go = obj as GameObject;
      if ((object)go != null)
      {
        DestroyGameObject (go);
        return;
      }
      Component c = obj as Component;
      if ((object)c != null && (object)c.gameObject != null)
      {
        if (c is Transform)
        {
          Debug.LogError ("Destroying the transform component is not permitted. Destroy the GameObject instead.");
          return;
        }
        MonoBehaviour mb = c as MonoBehaviour;
        if ((object)mb != null && !c.gameObject.isTemplate)
        {
          Deactivate (mb, true);
          if (mb.awoken)
            Messages.Call (mb, "OnDestroy");
          behaviours.Remove (mb);
        }
        c.gameObject.components.Remove (c);
      }
      obj.destroyed = true;
    }

    static void DestroyGameObject (GameObject go)
    {
      Transform[] all = go.transform.GetComponentsInChildren<Transform> (true);
      if (!go.isTemplate)
      {
        List<MonoBehaviour> mbs = new List<MonoBehaviour> ();
        foreach (Transform t in all)
          foreach (Component c in t.gameObject.components)
            if (c is MonoBehaviour && !c.destroyed)
              mbs.Add ((MonoBehaviour)c);
        foreach (MonoBehaviour mb in mbs)
          Deactivate (mb, true);
        foreach (MonoBehaviour mb in mbs)
          if (mb.awoken)
            Messages.Call (mb, "OnDestroy");
        foreach (MonoBehaviour mb in mbs)
          behaviours.Remove (mb);
      }
      go.transform.DetachFromParent ();
      foreach (Transform t in all)
      {
        t.gameObject.activeState = false;
        foreach (Component c in t.gameObject.components)
          c.destroyed = true;
        t.gameObject.destroyed = true;
      }
      scene.RemoveAll (g => g.destroyed);
    }

    static void ProcessDestroyQueue ()
    {
      float now = Time.time;
      List<KeyValuePair<Object, float>> due = destroyQueue.Where (e => e.Value <= now).ToList ();
      destroyQueue.RemoveAll (e => e.Value <= now);
      foreach (KeyValuePair<Object, float> e in due)
        DestroyNow (e.Key);
    }

    // ---- frame ----

    static IEnumerable<MonoBehaviour> Live ()
    {
      foreach (MonoBehaviour mb in behaviours.ToArray ())
        if (!mb.destroyed && mb.enabledFlag && mb.gameObject.activeState)
          yield return mb;
    }

    static void RunStarts ()
    {
      for (int round = 0; round < 10; round++)
      {
        MonoBehaviour[] pending = Live ().Where (mb => !mb.started).ToArray ();
        if (pending.Length == 0)
          return;
        foreach (MonoBehaviour mb in pending)
        {
          if (mb.started || !mb.isActiveAndEnabled || mb.destroyed)
            continue;
          mb.started = true;
          Messages.Call (mb, "Start");
        }
      }
    }

    static void CallAll (string message)
    {
      foreach (MonoBehaviour mb in Live ())
        if (mb.started && !mb.destroyed && mb.enabledFlag && mb.gameObject.activeState)
          Messages.Call (mb, message);
    }

    internal static void RunFrame ()
    {
      Time.BeginFrame ();
      Input.BeginFrame ();
      RunStarts ();
      // FixedUpdate runs exactly once per frame, before Update, while Unity runs it on a fixed
      // timestep, zero or more times per frame.
      CallAll ("FixedUpdate");
      Coroutines.Run (Coroutines.Stage.FixedUpdate);
      CallAll ("Update");
      Coroutines.Run (Coroutines.Stage.Update);
      CallAll ("LateUpdate");
      Coroutines.Run (Coroutines.Stage.EndOfFrame);
      ProcessDestroyQueue ();
      if (quitPending)
        ProcessQuit ();
    }

    internal static void SendToAll (string message, object arg, bool hasArg)
    {
      foreach (MonoBehaviour mb in behaviours.ToArray ())
        if (!mb.destroyed && mb.gameObject.activeState)
        {
          if (hasArg)
            Messages.Call (mb, message, arg);
          else
            Messages.Call (mb, message);
        }
    }

    static void ProcessQuit ()
    {
      quitPending = false;
      quitCancelled = false;
      SendToAll ("OnApplicationQuit", null, false);
      if (quitCancelled && !quitUncancellable)
        return;
      quitRequested = true;
      PlayerPrefs.Save ();
    }

    internal static void Reset ()
    {
      foreach (GameObject go in SceneObjects ())
        if ((object)go.transform.parentTransform == null && !go.destroyed)
          DestroyNow (go);
      scene.Clear ();
      behaviours.Clear ();
      destroyQueue.Clear ();
      Coroutines.Clear ();
      lock (exceptions)
        exceptions.Clear ();
      quitPending = false;
      quitCancelled = false;
      quitRequested = false;
      quitUncancellable = false;
    }
  }
}

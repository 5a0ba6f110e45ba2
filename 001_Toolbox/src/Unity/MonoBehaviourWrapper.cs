/*
 * Relays Unity lifecycle messages (per-frame Update, application pause, quit and destroy) as C#
 * events. This lets plain classes, such as the socket poller and the packet executor, run on the
 * main thread without being MonoBehaviours. ToolboxContainer only renames its GameObject on Awake.
 */
using System;
using Toolbox.Injection;
using UnityEngine;

namespace Toolbox.Unity
{
  public class ToolboxContainer : MonoBehaviour
  {
    public const string SYRINIA_TOOLBOX_INSTANCE_NAME = "_MilaDexContainer";

    // Use this for initialization
    void Awake ()
    {
      name = SYRINIA_TOOLBOX_INSTANCE_NAME;
    }
  }

  [Obsolete("Use UnityHelperInjector instead!")]
  public class MonoBehaviourWrapper : MonoBehaviour
  {
    /// <summary>
    /// Each event forwards to a private delegate field, which the matching Unity message invokes.
    /// </summary>
    public event Action<bool> OnApplicationPausedEvent
    {
      add { OnApplicationPaused += value; }
      remove { OnApplicationPaused -= value; }
    }

    private Action<bool> OnApplicationPaused;

    public event Action OnApplicationQuitEvent
    {
      add { OnApplicationExit += value; }
      remove { OnApplicationExit -= value; }
    }

    private Action OnDestroyed;

    public event Action OnDestroyedEvent
    {
      add { OnDestroyed += value; }
      remove { OnDestroyed -= value; }
    }

    private Action OnApplicationExit;

    public event Action OnUpdateEvent
    {
      add { OnUpdate += value; }
      remove { OnUpdate -= value; }
    }

    private Action OnUpdate;

    void OnApplicationPause (bool paused)
    {
      // The null check makes the message a no-op when nobody has subscribed; the other handlers
      // work the same way.
      if (OnApplicationPaused != null)
      {
        OnApplicationPaused(paused);
      }
    }

    void OnDestroy ()
    {
      if (OnDestroyed != null)
      {
        OnDestroyed();
      }
    }

    /// <summary>
    /// Unity calls Update once per frame on the main thread, so subscribers run there.
    /// </summary>
    void Update ()
    {
      if (OnUpdate != null)
      {
        OnUpdate();
      }
    }

    void OnApplicationQuit ()
    {
      if (OnApplicationExit != null)
      {
        OnApplicationExit();
      }
    }
  }
}

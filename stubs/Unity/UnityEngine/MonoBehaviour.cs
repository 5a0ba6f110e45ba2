// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): script base with coroutines and invokes.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
  public class MonoBehaviour : Behaviour
  {
    internal bool awoken;
    internal bool enableCalled;
    internal bool started;

    public bool useGUILayout { get; set; } = true;

    public Coroutine StartCoroutine (IEnumerator routine)
    {
      return Coroutines.Start (this, routine, null);
    }

    public Coroutine StartCoroutine (string methodName)
    {
      return StartCoroutine (methodName, null);
    }

    public Coroutine StartCoroutine (string methodName, object value)
    {
      MethodInfo m = Messages.FindMethod (GetType (), methodName, value != null);
      if (m == null || !typeof (IEnumerator).IsAssignableFrom (m.ReturnType))
      {
        Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
        return null;
      }
      object[] args = m.GetParameters ().Length == 0 ? null : new object[] { value };
      IEnumerator routine = (IEnumerator)m.Invoke (this, args);
      return Coroutines.Start (this, routine, methodName);
    }

    public Coroutine StartCoroutine_Auto (IEnumerator routine)
    {
      return StartCoroutine (routine);
    }

    public void StopCoroutine (string methodName)
    {
      Coroutines.Stop (this, c => c.methodName == methodName);
    }

    public void StopCoroutine (IEnumerator routine)
    {
      Coroutines.Stop (this, c => c.routine == routine);
    }

    public void StopCoroutine (Coroutine routine)
    {
      Coroutines.Stop (this, c => c == routine);
    }

    public void StopAllCoroutines ()
    {
      Coroutines.Stop (this, c => true);
    }

    public void Invoke (string methodName, float time)
    {
      Invokes.Add (this, methodName, time, -1f);
    }

    public void InvokeRepeating (string methodName, float time, float repeatRate)
    {
      Invokes.Add (this, methodName, time, repeatRate);
    }

    public void CancelInvoke ()
    {
      Invokes.Cancel (this, null);
    }

    public void CancelInvoke (string methodName)
    {
      Invokes.Cancel (this, methodName);
    }

    public bool IsInvoking ()
    {
      return Invokes.IsInvoking (this, null);
    }

    public bool IsInvoking (string methodName)
    {
      return Invokes.IsInvoking (this, methodName);
    }

    public static void print (object message)
    {
      Debug.Log (message);
    }
  }
}

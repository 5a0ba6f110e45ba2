// Stand-in for the Unity engine (UnityEngine.Animator): keeps its parameters and the state last played; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
  public class Animator : Behaviour
  {
    readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
    string currentState = "";
    float stateStart;

    public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    public float speed { get; set; } = 1f;
    public bool applyRootMotion { get; set; }
    public int layerCount { get { return 1; } }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
    {
      return new AnimatorStateInfo (currentState, 0f, (Time.time - stateStart) * speed);
    }

    public AnimatorStateInfo GetNextAnimatorStateInfo (int layerIndex)
    {
      return new AnimatorStateInfo ("", 0f, 0f);
    }

    public bool IsInTransition (int layerIndex)
    {
      return false;
    }

    public void Play (string stateName)
    {
      Play (stateName, -1, 0f);
    }

    public void Play (string stateName, int layer)
    {
      Play (stateName, layer, 0f);
    }

    public void Play (string stateName, int layer, float normalizedTime)
    {
      currentState = stateName ?? "";
      stateStart = Time.time;
    }

    public void CrossFade (string stateName, float transitionDuration)
    {
      Play (stateName);
    }

    T Get<T> (string name)
    {
      object v;
      return parameters.TryGetValue (name, out v) && v is T ? (T)v : default (T);
    }

    public void SetBool (string name, bool value) { parameters[name] = value; }
    public bool GetBool (string name) { return Get<bool> (name); }
    public void SetFloat (string name, float value) { parameters[name] = value; }
    public float GetFloat (string name) { return Get<float> (name); }
    public void SetInteger (string name, int value) { parameters[name] = value; }
    public int GetInteger (string name) { return Get<int> (name); }
    public void SetTrigger (string name) { parameters[name] = true; }
    public void ResetTrigger (string name) { parameters.Remove (name); }

    public static int StringToHash (string name)
    {
      return AnimatorStateInfo.Hash (name);
    }
  }
}

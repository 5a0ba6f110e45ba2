// Stand-in for the Unity engine (UnityEngine.Animation, legacy animation): keeps its clips and states;
// a played state counts as playing for its clip's length (looping clips until stopped). Nothing moves.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Animation : Behaviour, IEnumerable
  {
    readonly List<AnimationState> states = new List<AnimationState> ();

    public AnimationClip clip;
    public WrapMode wrapMode;

    public AnimationState this[string name]
    {
      get { return states.FirstOrDefault (s => s.name == name); }
    }

    public IEnumerator GetEnumerator ()
    {
      return states.ToArray ().GetEnumerator ();
    }

    public AnimationClip GetClip (string name)
    {
      AnimationState s = this[name];
      return s == null ? null : s.clip;
    }

    public void AddClip (AnimationClip clip, string newName)
    {
      RemoveClip (newName);
      states.Add (new AnimationState (this, clip, newName));
    }

    public void RemoveClip (string clipName)
    {
      states.RemoveAll (s => s.name == clipName);
    }

    public bool isPlaying
    {
      get { return states.Any (s => s.playing); }
    }

    public bool IsPlaying (string name)
    {
      AnimationState s = this[name];
      return s != null && s.playing;
    }

    AnimationState StateFor (string name)
    {
      AnimationState s = this[name];
      if (s == null && clip != null && (name == null || name == clip.name))
      {
        s = new AnimationState (this, clip, clip.name);
        states.Add (s);
      }
      return s;
    }

    public bool Play (string animation)
    {
      return Play (animation, PlayMode.StopSameLayer);
    }

    public bool Play (string animation, PlayMode mode)
    {
      AnimationState s = StateFor (animation);
      if (s == null)
        return false;
      foreach (AnimationState other in states)
        if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer))
          other.Stop ();
      s.Start (1f);
      return true;
    }

    public void CrossFade (string animation, float fadeLength)
    {
      Play (animation);
    }

    public void Blend (string animation, float targetWeight)
    {
      AnimationState s = StateFor (animation);
      if (s != null)
        s.Start (targetWeight);
    }

    public void Stop ()
    {
      foreach (AnimationState s in states)
        s.Stop ();
    }
  }
}

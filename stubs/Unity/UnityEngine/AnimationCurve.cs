// Stand-in for the Unity engine (UnityEngine.AnimationCurve): keyframes evaluated with Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  [Serializable]
  public class AnimationCurve
  {
    List<Keyframe> keyList = new List<Keyframe> ();

    public AnimationCurve (params Keyframe[] keys)
    {
      this.keys = keys;
    }

    public AnimationCurve ()
    {
    }

    public WrapMode preWrapMode { get; set; }
    public WrapMode postWrapMode { get; set; }

    public Keyframe[] keys
    {
      get { return keyList.ToArray (); }
      set
      {
        keyList = new List<Keyframe> (value ?? new Keyframe[0]);
        keyList.Sort ((a, b) => a.time.CompareTo (b.time));
      }
    }

    public int length
    {
      get { return keyList.Count; }
    }

    public Keyframe this[int index]
    {
      get { return keyList[index]; }
    }

    public int AddKey (float time, float value)
    {
      return AddKey (new Keyframe (time, value));
    }

    public int AddKey (Keyframe key)
    {
      int i = 0;
      while (i < keyList.Count && keyList[i].time < key.time)
        i++;
      if (i < keyList.Count && keyList[i].time == key.time)
        return -1;
      keyList.Insert (i, key);
      return i;
    }

    public void RemoveKey (int index)
    {
      keyList.RemoveAt (index);
    }

    public float Evaluate (float time)
    {
      if (keyList.Count == 0)
        return 0f;
      if (time <= keyList[0].time)
        return keyList[0].value;
      Keyframe last = keyList[keyList.Count - 1];
      if (time >= last.time)
        return last.value;
      int i = 1;
      while (keyList[i].time < time)
        i++;
      Keyframe a = keyList[i - 1];
      Keyframe b = keyList[i];
      float dt = b.time - a.time;
      float t = (time - a.time) / dt;
      float t2 = t * t, t3 = t2 * t;
      float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
      return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
    }

    public static AnimationCurve Linear (float timeStart, float valueStart, float timeEnd, float valueEnd)
    {
      float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
      return new AnimationCurve (new Keyframe (timeStart, valueStart, 0f, tangent), new Keyframe (timeEnd, valueEnd, tangent, 0f));
    }

    public static AnimationCurve EaseInOut (float timeStart, float valueStart, float timeEnd, float valueEnd)
    {
      return new AnimationCurve (new Keyframe (timeStart, valueStart, 0f, 0f), new Keyframe (timeEnd, valueEnd, 0f, 0f));
    }
  }
}

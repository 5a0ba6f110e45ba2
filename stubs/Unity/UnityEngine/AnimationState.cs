// Stand-in for the Unity engine (UnityEngine.AnimationState): a clip's playback state, timed by Time.time.
namespace UnityEngine
{
  /// <summary>
  /// Nothing samples the clip or blends by weight here, unlike Unity; time is worked out from
  /// Time.time when read.
  /// </summary>
  [System.Serializable]
  public sealed class AnimationState : TrackedReference
  {
    readonly Animation owner;
    bool enabledFlag;
    float startTime;
    float timeAtStart;

    internal AnimationState (Animation owner, AnimationClip clip, string name)
    {
      this.owner = owner;
      this.clip = clip;
      this.name = name;
      speed = 1f;
      wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
    }

    public AnimationClip clip { get; private set; }
    public string name { get; set; }
    public float speed { get; set; }
    public float weight { get; set; }
    public int layer { get; set; }
    public WrapMode wrapMode { get; set; }

    public float length
    {
      get { return clip == null ? 0f : clip.length; }
    }

    WrapMode EffectiveWrap
    {
      get { return wrapMode != WrapMode.Default ? wrapMode : owner != null ? owner.wrapMode : WrapMode.Default; }
    }

    bool Loops
    {
      get { WrapMode w = EffectiveWrap; return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; }
    }

    float Elapsed
    {
      get { return timeAtStart + (Time.time - startTime) * speed; }
    }

    public bool enabled
    {
      get { return enabledFlag && (Loops || Elapsed < length); }
      set
      {
        if (value && !enabledFlag)
          Start (weight);
        enabledFlag = value;
      }
    }

    internal bool playing
    {
      get { return enabled; }
    }

    public float time
    {
      get
      {
        if (!enabledFlag)
          return timeAtStart;
        float t = Elapsed;
        return Loops || t < length ? t : length;
      }
      set
      {
        timeAtStart = value;
        startTime = Time.time;
      }
    }

    internal void Start (float targetWeight)
    {
      enabledFlag = true;
      weight = targetWeight;
      timeAtStart = 0f;
      startTime = Time.time;
    }

    internal void Stop ()
    {
      enabledFlag = false;
      timeAtStart = 0f;
    }
  }
}

// Stand-in for NGUI 2.x (Tasharen Entertainment): UITweener, base of the Tween* components.
// Runs on the frame clock (unscaled unless ignoreTimeScale is off): each Update moves the factor
// by the frame time / duration and applies the tweened value (position, alpha, colour, ...) to
// the object; at the end it calls onFinished and callWhenFinished and disables itself.
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
  public enum Method
  {
    Linear,
    EaseIn,
    EaseOut,
    EaseInOut,
  }

  public enum Style
  {
    Once,
    Loop,
    PingPong,
  }

  public delegate void OnFinished (UITweener tween);

  public Method method = Method.Linear;
  public Style style = Style.Once;
  public bool ignoreTimeScale = true;
  public float delay = 0f;
  public float duration = 1f;
  public GameObject eventReceiver;
  public string callWhenFinished;
  public OnFinished onFinished;

  bool mStarted = false;
  float mStartTime = 0f;
  float mDuration = 0f;
  float mAmountPerDelta = 1f;
  float mFactor = 0f;

  public float amountPerDelta
  {
    get
    {
      if (mDuration != duration)
      {
        mDuration = duration;
        mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f);
      }
      return mAmountPerDelta;
    }
  }

  void Start ()
  {
    Update();
  }

  void Update ()
  {
    float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
    float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

    if (!mStarted)
    {
      mStarted = true;
      mStartTime = time + delay;
    }

    if (time < mStartTime) return;

    mFactor += amountPerDelta * delta;

    if (style == Style.Loop)
    {
      if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
    }
    else if (style == Style.PingPong)
    {
      if (mFactor > 1f)
      {
        mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
        mAmountPerDelta = -mAmountPerDelta;
      }
      else if (mFactor < 0f)
      {
        mFactor = -mFactor;
        mFactor -= Mathf.Floor(mFactor);
        mAmountPerDelta = -mAmountPerDelta;
      }
    }

    if ((style == Style.Once) && (mFactor > 1f || mFactor < 0f))
    {
      mFactor = Mathf.Clamp01(mFactor);
      Sample(mFactor, true);

      if (onFinished != null) onFinished(this);

      if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
      {
        eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
      }

      // Only disable once the end in the direction of play is reached; onFinished may have
      // played it again.
      if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
      {
        enabled = false;
      }
    }
    else
    {
      Sample(mFactor, false);
    }
  }

  public void Sample (float factor, bool isFinished)
  {
    float val = Mathf.Clamp01(factor);
    if (method == Method.EaseIn)
    {
      val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
    }
    else if (method == Method.EaseOut)
    {
      val = Mathf.Sin(0.5f * Mathf.PI * val);
    }
    else if (method == Method.EaseInOut)
    {
      const float pi2 = Mathf.PI * 2f;
      val = val - Mathf.Sin(val * pi2) / pi2;
    }
    OnUpdate(val, isFinished);
  }

  public void Play (bool forward)
  {
    mAmountPerDelta = Mathf.Abs(amountPerDelta);
    if (!forward) mAmountPerDelta = -mAmountPerDelta;
    enabled = true;
    Update();
  }

  // Project addition to its NGUI copy: play with the given duration, starting after the given
  // delay (counted from this call).
  public void Play (bool forward, float duration, float delay)
  {
    this.duration = duration;
    this.delay = delay;
    mStarted = false;
    Play(forward);
  }

  public void Reset ()
  {
    mStarted = false;
    mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
    Sample(mFactor, false);
  }

  protected abstract void OnUpdate (float factor, bool isFinished);

  public static T Begin<T> (GameObject go, float duration) where T : UITweener
  {
    T comp = go.GetComponent<T>();
    if (comp == null) comp = go.AddComponent<T>();
    comp.mStarted = false;
    comp.duration = duration;
    comp.mFactor = 0f;
    comp.mAmountPerDelta = Mathf.Abs(comp.mAmountPerDelta);
    comp.style = Style.Once;
    comp.eventReceiver = null;
    comp.callWhenFinished = null;
    comp.onFinished = null;
    comp.enabled = true;
    return comp;
  }
}

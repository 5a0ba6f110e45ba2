// Stand-in for NGUI 2.x (Tasharen Entertainment): TweenVolume, tweens the volume of the audio
// source on the object (or below it).
using UnityEngine;

public class TweenVolume : UITweener
{
  public float from = 1f;
  public float to = 1f;

  AudioSource mSource;

  public AudioSource audioSource
  {
    get
    {
      if (mSource == null)
      {
        mSource = GetComponent<AudioSource>();
        if (mSource == null) mSource = GetComponentInChildren<AudioSource>();
      }
      return mSource;
    }
  }

  protected override void OnUpdate (float factor, bool isFinished)
  {
    AudioSource source = audioSource;
    if (source == null) return;
    float volume = from * (1f - factor) + to * factor;
    source.volume = volume;
    source.enabled = (volume > 0.01f);
  }
}

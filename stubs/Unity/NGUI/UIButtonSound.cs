// Stand-in for NGUI 2.x (Tasharen Entertainment): UIButtonSound, plays a clip when the button is
// clicked (nothing is heard in the stand-in).
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
  public enum Trigger
  {
    OnClick
  }

  public AudioClip audioClip;
  public Trigger trigger = Trigger.OnClick;
  public float volume = 1f;
  public float pitch = 1f;

  void OnClick ()
  {
    if (enabled && trigger == Trigger.OnClick) NGUITools.PlaySound(audioClip, volume, pitch);
  }
}

// Stand-in for NGUI 2.x (Tasharen Entertainment): TweenPosition, tweens the local position.
using UnityEngine;

public class TweenPosition : UITweener
{
  public Vector3 from;
  public Vector3 to;

  public Vector3 position
  {
    get { return transform.localPosition; }
    set { transform.localPosition = value; }
  }

  protected override void OnUpdate (float factor, bool isFinished)
  {
    position = from * (1f - factor) + to * factor;
  }
}

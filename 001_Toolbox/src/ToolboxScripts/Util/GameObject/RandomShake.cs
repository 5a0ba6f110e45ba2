using UnityEngine;

namespace ToolboxScripts.Util.GameObject
{
  /// <summary>
  /// Shakes its object around its resting position on the chosen axes. Each frame the object is
  /// moved by up to the current amount, which drops by the decay, until it reaches zero and the
  /// object is back at rest.
  /// </summary>
  public class RandomShake : MonoBehaviour
  {
    public bool ShakePositionX;
    public bool ShakePositionY;

    private Vector3 restPosition;
    private float amount;
    private float decay;

    public void Shake (float amount, float decay)
    {
      if (this.amount <= 0f)
      {
        restPosition = transform.localPosition;
      }
      this.amount = amount;
      this.decay = decay;
    }

    void Update ()
    {
      if (amount <= 0f)
      {
        return;
      }
      Vector3 position = restPosition;
      if (ShakePositionX)
      {
        position.x += Random.Range(-amount, amount);
      }
      if (ShakePositionY)
      {
        position.y += Random.Range(-amount, amount);
      }
      amount -= decay;
      transform.localPosition = amount > 0f ? position : restPosition;
    }
  }
}

// Stand-in for the Unity engine (UnityEngine.Animator): no state is played here; nothing moves.

namespace UnityEngine
{
  public class Animator : Behaviour
  {
    public float speed { get; set; } = 1f;
    public int layerCount { get { return 1; } }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
    {
      return new AnimatorStateInfo (0f, Time.time * speed);
    }
  }
}

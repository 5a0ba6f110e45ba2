// Stand-in for the Unity engine (UnityEngine.GUIStyleState).
namespace UnityEngine
{
  public class GUIStyleState
  {
    public Texture2D background { get; set; }
    public Color textColor { get; set; } = Color.black;
  }
}

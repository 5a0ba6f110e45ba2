// Stand-in for the Unity engine (UnityEngine.GUIContent).
namespace UnityEngine
{
  public class GUIContent
  {
    public static readonly GUIContent none = new GUIContent ("");

    public GUIContent () : this ("")
    {
    }

    public GUIContent (string text) : this (text, null, "")
    {
    }

    public GUIContent (Texture image) : this ("", image, "")
    {
    }

    public GUIContent (string text, Texture image) : this (text, image, "")
    {
    }

    public GUIContent (string text, string tooltip) : this (text, null, tooltip)
    {
    }

    public GUIContent (string text, Texture image, string tooltip)
    {
      this.text = text;
      this.image = image;
      this.tooltip = tooltip;
    }

    public string text { get; set; }
    public Texture image { get; set; }
    public string tooltip { get; set; }
  }
}

// Stand-in for the Unity engine (UnityEngine.GUISkin).
namespace UnityEngine
{
  public sealed class GUISkin : ScriptableObject
  {
    public Font font { get; set; }
    public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
    public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
    public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
    public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
    public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
    public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
    public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
    public GUIStyle horizontalSlider { get; set; } = new GUIStyle { name = "horizontalslider" };
    public GUIStyle verticalSlider { get; set; } = new GUIStyle { name = "verticalslider" };
    public GUIStyle scrollView { get; set; } = new GUIStyle { name = "scrollview" };
    public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

    public GUIStyle GetStyle (string styleName)
    {
      return FindStyle (styleName) ?? new GUIStyle { name = styleName };
    }

    public GUIStyle FindStyle (string styleName)
    {
      foreach (GUIStyle s in new[] { box, label, textField, textArea, button, toggle, window, horizontalSlider, verticalSlider, scrollView })
        if (s.name == styleName.ToLowerInvariant ())
          return s;
      foreach (GUIStyle s in customStyles)
        if (s != null && s.name == styleName)
          return s;
      return null;
    }
  }
}

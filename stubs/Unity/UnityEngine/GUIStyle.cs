// Stand-in for the Unity engine (UnityEngine.GUIStyle): keeps its settings; nothing is drawn.
namespace UnityEngine
{
  public class GUIStyle
  {
    public GUIStyle ()
    {
    }

    public GUIStyle (GUIStyle other)
    {
      if (other == null)
        return;
      name = other.name;
      font = other.font;
      fontSize = other.fontSize;
      fontStyle = other.fontStyle;
      alignment = other.alignment;
      wordWrap = other.wordWrap;
      richText = other.richText;
      fixedWidth = other.fixedWidth;
      fixedHeight = other.fixedHeight;
      normal.textColor = other.normal.textColor;
      normal.background = other.normal.background;
    }

    public static GUIStyle none { get { return new GUIStyle (); } }

    public string name { get; set; } = "";
    public Font font { get; set; }
    public int fontSize { get; set; }
    public FontStyle fontStyle { get; set; }
    public TextAnchor alignment { get; set; }
    public bool wordWrap { get; set; }
    public bool richText { get; set; }
    public float fixedWidth { get; set; }
    public float fixedHeight { get; set; }
    public bool stretchWidth { get; set; }
    public bool stretchHeight { get; set; }
    public GUIStyleState normal { get; set; } = new GUIStyleState ();
    public GUIStyleState hover { get; set; } = new GUIStyleState ();
    public GUIStyleState active { get; set; } = new GUIStyleState ();
    public GUIStyleState focused { get; set; } = new GUIStyleState ();
    public RectOffset padding { get; set; } = new RectOffset ();
    public RectOffset margin { get; set; } = new RectOffset ();
    public RectOffset border { get; set; } = new RectOffset ();

    public float lineHeight
    {
      get { return fontSize > 0 ? fontSize * 1.2f : 16f; }
    }

    // Approximate size: 0.6 em per character, one line per line break.
    public Vector2 CalcSize (GUIContent content)
    {
      string text = content == null || content.text == null ? "" : content.text;
      int longest = 0;
      foreach (string line in text.Split ('\n'))
        longest = System.Math.Max (longest, line.Length);
      float em = fontSize > 0 ? fontSize : 13f;
      return new Vector2 (longest * em * 0.6f + padding.horizontal, text.Split ('\n').Length * lineHeight + padding.vertical);
    }

    public float CalcHeight (GUIContent content, float width)
    {
      return CalcSize (content).y;
    }
  }
}

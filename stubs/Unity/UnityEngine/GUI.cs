// Stand-in for the Unity engine (UnityEngine.GUI, immediate-mode GUI): keeps its state; nothing is drawn and
// no control is ever clicked or edited (buttons return false, fields return their value).
namespace UnityEngine
{
  public static class GUI
  {
    static GUISkin currentSkin;

    public static Color color { get; set; } = Color.white;
    public static Color backgroundColor { get; set; } = Color.white;
    public static Color contentColor { get; set; } = Color.white;
    public static bool enabled { get; set; } = true;
    public static bool changed { get; set; }
    public static int depth { get; set; }
    public static string tooltip { get; set; } = "";
    public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

    public static GUISkin skin
    {
      get { return currentSkin ?? (currentSkin = ScriptableObject.CreateInstance<GUISkin> ()); }
      set { currentSkin = value; }
    }

    public delegate void WindowFunction (int id);

    public static void Label (Rect position, string text) { }
    public static void Label (Rect position, string text, GUIStyle style) { }
    public static void Label (Rect position, GUIContent content) { }
    public static void Label (Rect position, GUIContent content, GUIStyle style) { }
    public static void Label (Rect position, Texture image) { }
    public static void Box (Rect position, string text) { }
    public static void Box (Rect position, string text, GUIStyle style) { }
    public static void Box (Rect position, GUIContent content) { }
    public static void Box (Rect position, Texture image) { }
    public static bool Button (Rect position, string text) { return false; }
    public static bool Button (Rect position, string text, GUIStyle style) { return false; }
    public static bool Button (Rect position, GUIContent content) { return false; }
    public static bool Button (Rect position, GUIContent content, GUIStyle style) { return false; }
    public static bool Button (Rect position, Texture image) { return false; }
    public static bool Button (Rect position, Texture image, GUIStyle style) { return false; }
    public static bool RepeatButton (Rect position, string text) { return false; }
    public static string TextField (Rect position, string text) { return text; }
    public static string TextField (Rect position, string text, int maxLength) { return text; }
    public static string TextField (Rect position, string text, GUIStyle style) { return text; }
    public static string TextArea (Rect position, string text) { return text; }
    public static string TextArea (Rect position, string text, GUIStyle style) { return text; }
    public static string PasswordField (Rect position, string password, char maskChar) { return password; }
    public static bool Toggle (Rect position, bool value, string text) { return value; }
    public static bool Toggle (Rect position, bool value, GUIContent content) { return value; }
    public static int Toolbar (Rect position, int selected, string[] texts) { return selected; }
    public static int SelectionGrid (Rect position, int selected, string[] texts, int xCount) { return selected; }
    public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue) { return value; }
    public static float VerticalSlider (Rect position, float value, float topValue, float bottomValue) { return value; }
    public static void DrawTexture (Rect position, Texture image) { }
    public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { }
    public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
    public static void DrawTextureWithTexCoords (Rect position, Texture image, Rect texCoords) { }
    public static Rect Window (int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
    public static Rect Window (int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return clientRect; }
    public static void DragWindow () { }
    public static void DragWindow (Rect position) { }
    public static void BeginGroup (Rect position) { }
    public static void BeginGroup (Rect position, GUIStyle style) { }
    public static void EndGroup () { }
    public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
    public static void EndScrollView () { }
    public static void SetNextControlName (string name) { }
    public static string GetNameOfFocusedControl () { return ""; }
    public static void FocusControl (string name) { }
    public static void FocusWindow (int windowID) { }
    public static void BringWindowToFront (int windowID) { }
  }
}

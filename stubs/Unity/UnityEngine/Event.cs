// Stand-in for the Unity engine (UnityEngine.Event): the GUI event being handled; there are no input events here.
namespace UnityEngine
{
  public sealed class Event
  {
    public static Event current { get; set; }

    public EventType type { get; set; } = EventType.Ignore;
    public Vector2 mousePosition { get; set; }
    public Vector2 delta { get; set; }
    public int button { get; set; }
    public int clickCount { get; set; }
    public KeyCode keyCode { get; set; }
    public char character { get; set; }
    public EventModifiers modifiers { get; set; }
    public string commandName { get; set; } = "";
    public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
    public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
    public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
    public bool command { get { return (modifiers & EventModifiers.Command) != 0; } }
    public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
    public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }

    public void Use ()
    {
      type = EventType.Used;
    }
  }
}

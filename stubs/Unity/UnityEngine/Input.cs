// Stand-in for the Unity engine (UnityEngine.Input): there are no devices here, so nothing is pressed and
// the mouse rests at the origin; a tap (the host's click) is a touch that ends in the next frame.
namespace UnityEngine
{
  public static class Input
  {
    static readonly Touch[] noTouches = new Touch[0];
    static readonly System.Collections.Generic.List<Touch> tapped = new System.Collections.Generic.List<Touch> ();
    static Touch[] frameTouches = noTouches;

    public static Vector3 mousePosition { get; private set; }
    public static Touch[] touches { get { return frameTouches; } }
    public static int touchCount { get { return frameTouches.Length; } }

    internal static void Tap (Vector2 position)
    {
      tapped.Add (new Touch { position = position, phase = TouchPhase.Ended });
    }

    // The frame's touches are the taps since the last frame.
    internal static void BeginFrame ()
    {
      frameTouches = tapped.Count == 0 ? noTouches : tapped.ToArray ();
      tapped.Clear ();
    }

    public static bool GetKeyUp (KeyCode key) { return false; }
    public static bool GetMouseButton (int button) { return false; }
    public static bool GetMouseButtonDown (int button) { return false; }
    public static bool GetMouseButtonUp (int button) { return false; }
    public static float GetAxis (string axisName) { return 0f; }

    internal static void Reset ()
    {
      mousePosition = Vector3.zero;
      tapped.Clear ();
      frameTouches = noTouches;
    }
  }
}

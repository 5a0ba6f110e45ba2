// Stand-in for the Unity engine (UnityEngine.LineRenderer): keeps its points, widths and colours.
namespace UnityEngine
{
  public class LineRenderer : Renderer
  {
    Vector3[] points = new Vector3[0];

    public bool useWorldSpace { get; set; } = true;
    public float startWidth { get; private set; } = 1f;
    public float endWidth { get; private set; } = 1f;
    public Color startColor { get; private set; } = Color.white;
    public Color endColor { get; private set; } = Color.white;

    public int positionCount
    {
      get { return points.Length; }
    }

    public void SetVertexCount (int count)
    {
      System.Array.Resize (ref points, System.Math.Max (0, count));
    }

    public void SetPosition (int index, Vector3 position)
    {
      points[index] = position;
    }

    public Vector3 GetPosition (int index)
    {
      return points[index];
    }

    public void SetWidth (float start, float end)
    {
      startWidth = start;
      endWidth = end;
    }

    public void SetColors (Color start, Color end)
    {
      startColor = start;
      endColor = end;
    }
  }
}

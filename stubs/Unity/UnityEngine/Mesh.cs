// Stand-in for the Unity engine (UnityEngine.Mesh): keeps its arrays; nothing is drawn.
namespace UnityEngine
{
  public sealed class Mesh : Object
  {
    public Vector3[] vertices { get; set; } = new Vector3[0];
    public Vector3[] normals { get; set; } = new Vector3[0];
    public Vector4[] tangents { get; set; } = new Vector4[0];
    public Vector2[] uv { get; set; } = new Vector2[0];
    public Vector2[] uv2 { get; set; } = new Vector2[0];
    public Color[] colors { get; set; } = new Color[0];
    public Color32[] colors32 { get; set; } = new Color32[0];
    public int[] triangles { get; set; } = new int[0];
    public Bounds bounds { get; set; }
    public int subMeshCount { get; set; } = 1;

    public int vertexCount
    {
      get { return vertices.Length; }
    }

    public void Clear ()
    {
      vertices = new Vector3[0];
      normals = new Vector3[0];
      tangents = new Vector4[0];
      uv = new Vector2[0];
      uv2 = new Vector2[0];
      colors = new Color[0];
      colors32 = new Color32[0];
      triangles = new int[0];
      bounds = new Bounds ();
    }

    public void RecalculateBounds ()
    {
      if (vertices.Length == 0)
      {
        bounds = new Bounds ();
        return;
      }
      Bounds b = new Bounds (vertices[0], Vector3.zero);
      foreach (Vector3 v in vertices)
        b.Encapsulate (v);
      bounds = b;
    }

    public void RecalculateNormals ()
    {
      normals = new Vector3[vertices.Length];
    }

    public void Optimize ()
    {
    }

    public void MarkDynamic ()
    {
    }

    public int[] GetTriangles (int submesh)
    {
      return triangles;
    }

    public void SetTriangles (int[] triangles, int submesh)
    {
      this.triangles = triangles;
    }
  }
}

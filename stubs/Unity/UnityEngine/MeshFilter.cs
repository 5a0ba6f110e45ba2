// Stand-in for the Unity engine (UnityEngine.MeshFilter).
namespace UnityEngine
{
  public class MeshFilter : Component
  {
    Mesh own;

    public Mesh sharedMesh { get; set; }

    // As Unity: the first read gives this filter its own copy of the shared mesh.
    public Mesh mesh
    {
      get
      {
        if (own == null)
        {
          own = sharedMesh != null ? (Mesh)Instantiate (sharedMesh) : new Mesh ();
          sharedMesh = own;
        }
        return own;
      }
      set
      {
        own = value;
        sharedMesh = value;
      }
    }
  }
}

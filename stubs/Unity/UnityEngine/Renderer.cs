// Stand-in for the Unity engine (UnityEngine.Renderer): keeps its materials and flags; nothing is drawn.
namespace UnityEngine
{
  public class Renderer : Component
  {
    Material[] shared = new Material[0];
    bool ownMaterials;

    public bool enabled { get; set; } = true;

    public Material sharedMaterial
    {
      get { return shared.Length > 0 ? shared[0] : null; }
      set
      {
        if (shared.Length == 0)
          shared = new Material[1];
        shared[0] = value;
      }
    }

    public Material[] sharedMaterials
    {
      get { return (Material[])shared.Clone (); }
      set { shared = value == null ? new Material[0] : (Material[])value.Clone (); ownMaterials = false; }
    }

    // As Unity: the first read gives this renderer its own copies of its materials.
    public Material material
    {
      get
      {
        if (shared.Length == 0)
          shared = new Material[] { new Material () };
        MakeOwn ();
        return shared[0];
      }
      set { sharedMaterial = value; }
    }

    public Material[] materials
    {
      get
      {
        MakeOwn ();
        return (Material[])shared.Clone ();
      }
      set { sharedMaterials = value; ownMaterials = true; }
    }

    void MakeOwn ()
    {
      if (ownMaterials)
        return;
      for (int i = 0; i < shared.Length; i++)
        if (shared[i] != null)
          shared[i] = new Material (shared[i]) { name = shared[i].name + " (Instance)" };
      ownMaterials = true;
    }
  }
}

// Stand-in for the Unity engine (UnityEngine.Material): keeps its properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
  public class Material : Object
  {
    Dictionary<string, object> props = new Dictionary<string, object> ();

    /// <summary>
    /// Unity's Material has no public parameterless constructor; this one gives a material with no
    /// shader and no properties.
    /// </summary>
    public Material ()
    {
    }

    public Material (Material source)
    {
      shader = source.shader;
      props = new Dictionary<string, object> (source.props);
      name = source.name;
    }

    public Shader shader { get; set; }

    public Texture mainTexture
    {
      get { return GetTexture ("_MainTex"); }
      set { SetTexture ("_MainTex", value); }
    }

    T Get<T> (string key, T fallback)
    {
      object v;
      return props.TryGetValue (key, out v) && v is T ? (T)v : fallback;
    }

    public void SetColor (string propertyName, Color color) { props[propertyName] = color; }
    public void SetTexture (string propertyName, Texture texture) { props[propertyName] = texture; }
    public Texture GetTexture (string propertyName) { return Get<Texture> (propertyName, null); }
  }
}

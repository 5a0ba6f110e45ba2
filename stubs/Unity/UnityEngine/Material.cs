// Stand-in for the Unity engine (UnityEngine.Material): keeps its properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
  public class Material : Object
  {
    Dictionary<string, object> props = new Dictionary<string, object> ();

    public Material ()
    {
    }

    public Material (Material source)
    {
      shader = source.shader;
      props = new Dictionary<string, object> (source.props);
      name = source.name;
    }

    public Material (Shader shader)
    {
      this.shader = shader;
    }

    public Shader shader { get; set; }
    public int renderQueue { get; set; } = 2000;

    public Color color
    {
      get { return GetColor ("_Color"); }
      set { SetColor ("_Color", value); }
    }

    public Texture mainTexture
    {
      get { return GetTexture ("_MainTex"); }
      set { SetTexture ("_MainTex", value); }
    }

    public Vector2 mainTextureOffset
    {
      get { return GetTextureOffset ("_MainTex"); }
      set { SetTextureOffset ("_MainTex", value); }
    }

    public Vector2 mainTextureScale
    {
      get { return GetTextureScale ("_MainTex"); }
      set { SetTextureScale ("_MainTex", value); }
    }

    T Get<T> (string key, T fallback)
    {
      object v;
      return props.TryGetValue (key, out v) && v is T ? (T)v : fallback;
    }

    public bool HasProperty (string propertyName) { return props.ContainsKey (propertyName); }
    public void SetColor (string propertyName, Color color) { props[propertyName] = color; }
    public Color GetColor (string propertyName) { return Get (propertyName, Color.white); }
    public void SetFloat (string propertyName, float value) { props[propertyName] = value; }
    public float GetFloat (string propertyName) { return Get (propertyName, 0f); }
    public void SetInt (string propertyName, int value) { props[propertyName] = (float)value; }
    public int GetInt (string propertyName) { return (int)Get (propertyName, 0f); }
    public void SetVector (string propertyName, Vector4 vector) { props[propertyName] = vector; }
    public Vector4 GetVector (string propertyName) { return Get (propertyName, Vector4.zero); }
    public void SetTexture (string propertyName, Texture texture) { props[propertyName] = texture; }
    public Texture GetTexture (string propertyName) { return Get<Texture> (propertyName, null); }
    public void SetTextureOffset (string propertyName, Vector2 offset) { props[propertyName + "_ST_offset"] = offset; }
    public Vector2 GetTextureOffset (string propertyName) { return Get (propertyName + "_ST_offset", Vector2.zero); }
    public void SetTextureScale (string propertyName, Vector2 scale) { props[propertyName + "_ST_scale"] = scale; }
    public Vector2 GetTextureScale (string propertyName) { return Get (propertyName + "_ST_scale", Vector2.one); }
    public void CopyPropertiesFromMaterial (Material mat) { props = new Dictionary<string, object> (mat.props); }
  }
}

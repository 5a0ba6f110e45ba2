// Stand-in for the Unity engine (UnityEngine.Camera): keeps its settings and does the projection maths
// (world/screen/viewport points, rays); nothing is rendered. The camera looks along its transform's +z.

namespace UnityEngine
{
  /// <summary>
  /// Has no farClipPlane, depth, clearFlags or backgroundColor, which Unity's Camera offers.
  /// </summary>
  public class Camera : Behaviour
  {
    public float fieldOfView { get; set; } = 60f;
    public float nearClipPlane { get; set; } = 0.3f;
    public bool orthographic { get; set; }
    public float orthographicSize { get; set; } = 5f;
    public int cullingMask { get; set; } = -1;
    public Rect rect { get; set; } = new Rect (0f, 0f, 1f, 1f);
    public RenderTexture targetTexture { get; set; }

    public static Camera main
    {
      get
      {
        foreach (GameObject go in Engine.SceneObjects ())
          if (go.tag == "MainCamera" && go.activeInHierarchy)
          {
            Camera c = go.GetComponent<Camera> ();
            if ((object)c != null && c.enabled)
              return c;
          }
        return null;
      }
    }

    public Rect pixelRect
    {
      get
      {
        float w = (object)targetTexture != null ? targetTexture.width : Screen.width;
        float h = (object)targetTexture != null ? targetTexture.height : Screen.height;
        Rect r = rect;
        return new Rect (r.x * w, r.y * h, r.width * w, r.height * h);
      }
      set
      {
        float w = Screen.width, h = Screen.height;
        rect = new Rect (value.x / w, value.y / h, value.width / w, value.height / h);
      }
    }

    public float pixelWidth { get { return pixelRect.width; } }
    public float pixelHeight { get { return pixelRect.height; } }

    float aspectSet;

    /// <summary>
    /// There is no ResetAspect as in Unity. Setting zero or less makes the getter fall back to
    /// pixel width over pixel height, or to 1 when the height is 0.
    /// </summary>
    public float aspect
    {
      get { return aspectSet > 0f ? aspectSet : pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
      set { aspectSet = value; }
    }

    // Half-extent of the view at a distance along the view direction.
    float HalfHeight (float z)
    {
      return orthographic ? orthographicSize : Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
    }

    public Vector3 WorldToViewportPoint (Vector3 position)
    {
      Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
      float hh = HalfHeight (local.z);
      if (hh == 0f)
        return new Vector3 (0.5f, 0.5f, local.z);
      return new Vector3 (0.5f + local.x / (2f * hh * aspect), 0.5f + local.y / (2f * hh), local.z);
    }

    public Vector3 ViewportToWorldPoint (Vector3 position)
    {
      float hh = HalfHeight (position.z);
      Vector3 local = new Vector3 ((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z);
      return transform.position + transform.rotation * local;
    }

    public Vector3 ViewportToScreenPoint (Vector3 position)
    {
      Rect p = pixelRect;
      return new Vector3 (p.x + position.x * p.width, p.y + position.y * p.height, position.z);
    }

    public Vector3 ScreenToViewportPoint (Vector3 position)
    {
      Rect p = pixelRect;
      return new Vector3 (p.width == 0f ? 0f : (position.x - p.x) / p.width, p.height == 0f ? 0f : (position.y - p.y) / p.height, position.z);
    }

    public Vector3 WorldToScreenPoint (Vector3 position)
    {
      return ViewportToScreenPoint (WorldToViewportPoint (position));
    }

    public Ray ViewportPointToRay (Vector3 position)
    {
      Vector3 near = ViewportToWorldPoint (new Vector3 (position.x, position.y, nearClipPlane));
      Vector3 far = ViewportToWorldPoint (new Vector3 (position.x, position.y, nearClipPlane + 1f));
      return new Ray (near, far - near);
    }

    public Ray ScreenPointToRay (Vector3 position)
    {
      return ViewportPointToRay (ScreenToViewportPoint (position));
    }
  }
}

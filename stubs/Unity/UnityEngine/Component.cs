// Stand-in for the Unity engine (UnityEngine.Component): a part of a GameObject.

namespace UnityEngine
{
  /// <summary>
  /// Has no tag, CompareTag, GetComponent(Type) or one-argument SendMessage, which Unity's
  /// Component offers.
  /// </summary>
  public class Component : Object
  {
    internal GameObject owner;

    internal virtual void AttachTo (GameObject go)
    {
      owner = go;
    }

    public GameObject gameObject
    {
      get { return owner; }
    }

    public Transform transform
    {
      get { return (object)owner == null ? null : owner.transform; }
    }

    public override string name
    {
      get { return (object)owner == null ? base.name : owner.name; }
      set
      {
        if ((object)owner == null)
          base.name = value;
        else
          owner.name = value;
      }
    }

    public Animation animation { get { return owner.animation; } }
    public Renderer renderer { get { return owner.renderer; } }
    public Camera camera { get { return owner.camera; } }
    public Collider collider { get { return owner.collider; } }
    public T GetComponent<T> () { return owner.GetComponent<T> (); }
    public T[] GetComponents<T> () { return owner.GetComponents<T> (); }
    public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
    public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
    public T[] GetComponentsInChildren<T> (bool includeInactive) { return owner.GetComponentsInChildren<T> (includeInactive); }
    public void SendMessage (string methodName, SendMessageOptions options) { owner.SendMessage (methodName, options); }
    public void BroadcastMessage (string methodName, SendMessageOptions options) { owner.BroadcastMessage (methodName, options); }
  }
}

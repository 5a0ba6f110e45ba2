// Stand-in for the Unity engine (UnityEngine.GameObject): a node of the scene graph holding components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component> ();
    internal bool activeSelfFlag = true;
    internal bool isTemplate;
    internal bool activeState;   // activeInHierarchy as last propagated to the components
    Transform trans;
    string tagName = "Untagged";

    public GameObject () : this ("New Game Object")
    {
    }

    public GameObject (string name) : this (name, false)
    {
    }

    internal GameObject (string name, bool template)
    {
      this.name = name;
      isTemplate = template;
      trans = new Transform ();
      trans.AttachTo (this);
      components.Add (trans);
      if (!template)
      {
        activeState = true;
        Engine.Register (this);
      }
    }

    public Transform transform
    {
      get { return trans; }
    }

    public string tag
    {
      get { return tagName; }
      // Any non-empty string is kept as the tag here, while Unity reports an error for a tag not
      // defined in the project's tag list; null or empty becomes "Untagged".
      set { tagName = string.IsNullOrEmpty (value) ? "Untagged" : value; }
    }

    /// <summary>
    /// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and reports an
    /// error for others.
    /// </summary>
    public int layer { get; set; }

    public bool isStatic { get; set; }

    public bool activeSelf
    {
      get { return activeSelfFlag; }
    }

    public bool activeInHierarchy
    {
      get
      {
        if (destroyed)
          return false;
        for (Transform t = trans; (object)t != null; t = t.parentTransform)
          if (!t.gameObject.activeSelfFlag)
            return false;
        return true;
      }
    }

    public void SetActive (bool value)
    {
      if (activeSelfFlag == value)
        return;
      activeSelfFlag = value;
      Engine.RefreshActive (this);
    }

    // ---- components ----

    public T AddComponent<T> () where T : Component
    {
      return (T)AddComponent (typeof (T));
    }

    public Component AddComponent (Type componentType)
    {
      if (componentType == typeof (Transform))
        return trans;
      foreach (RequireComponent req in componentType.GetCustomAttributes (typeof (RequireComponent), true))
        if (req.m_Type0 != null && (object)GetComponent (req.m_Type0) == null)
          AddComponent (req.m_Type0);
      Component c = (Component)Activator.CreateInstance (componentType, true);
      c.AttachTo (this);
      components.Add (c);
      Engine.ComponentAdded (c);
      return c;
    }

    public Component GetComponent (Type type)
    {
      foreach (Component c in components)
        if (type.IsInstanceOfType (c) && !c.destroyed)
          return c;
      return null;
    }

    public T GetComponent<T> ()
    {
      foreach (Component c in components)
        if (c is T && !c.destroyed)
          return (T)(object)c;
      return default (T);
    }

    public T[] GetComponents<T> ()
    {
      return components.Where (c => c is T && !c.destroyed).Cast<T> ().ToArray ();
    }

    public T GetComponentInChildren<T> ()
    {
      return GetComponentsInChildren<T> (false).FirstOrDefault ();
    }

    public Component[] GetComponentsInChildren (Type type, bool includeInactive)
    {
      List<Component> list = new List<Component> ();
      CollectInChildren (this, includeInactive, c => type.IsInstanceOfType (c), list);
      return list.ToArray ();
    }

    public T[] GetComponentsInChildren<T> ()
    {
      return GetComponentsInChildren<T> (false);
    }

    public T[] GetComponentsInChildren<T> (bool includeInactive)
    {
      List<Component> list = new List<Component> ();
      CollectInChildren (this, includeInactive, c => c is T, list);
      return list.Cast<T> ().ToArray ();
    }

    public T GetComponentInParent<T> ()
    {
      for (Transform t = trans; (object)t != null; t = t.parentTransform)
      {
        if (!t.gameObject.activeInHierarchy && !isTemplate)
          continue;
        T c = t.gameObject.GetComponent<T> ();
        if (c != null)
          return c;
      }
      return default (T);
    }

    internal static void CollectInChildren (GameObject go, bool includeInactive, Func<Component, bool> match, List<Component> list)
    {
      if (!includeInactive && !go.isTemplate && !go.activeInHierarchy)
        return;
      foreach (Component c in go.components)
        if (!c.destroyed && match (c))
          list.Add (c);
      foreach (Transform child in go.trans.children.ToArray ())
        if (includeInactive || child.gameObject.activeSelfFlag)
          CollectInChildren (child.gameObject, includeInactive, match, list);
    }

    // ---- Unity 4 shortcut properties ----

    public Animation animation { get { return GetComponent<Animation> (); } }
    public Renderer renderer { get { return GetComponent<Renderer> (); } }
    public Camera camera { get { return GetComponent<Camera> (); } }
    public Collider collider { get { return GetComponent<Collider> (); } }

    // ---- messages ----

    public void SendMessage (string methodName)
    {
      Messages.Send (this, methodName, null, false, SendMessageOptions.RequireReceiver);
    }

    public void SendMessage (string methodName, object value)
    {
      Messages.Send (this, methodName, value, true, SendMessageOptions.RequireReceiver);
    }

    public void SendMessage (string methodName, SendMessageOptions options)
    {
      Messages.Send (this, methodName, null, false, options);
    }

    public void SendMessage (string methodName, object value, SendMessageOptions options)
    {
      Messages.Send (this, methodName, value, true, options);
    }

    public void BroadcastMessage (string methodName, SendMessageOptions options)
    {
      BroadcastMessage (methodName, null, options);
    }

    public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options)
    {
      bool any = false;
      foreach (Transform t in trans.GetComponentsInChildren<Transform> (false))
        any |= Messages.Send (t.gameObject, methodName, parameter, parameter != null, SendMessageOptions.DontRequireReceiver);
      if (!any && options == SendMessageOptions.RequireReceiver)
        Debug.LogError ("BroadcastMessage " + methodName + " has no receiver!");
    }

    // ---- finding ----

    public static GameObject Find (string name)
    {
      if (name == null)
        return null;
      if (name.Contains ("/"))
      {
        bool rooted = name.StartsWith ("/");
        string[] parts = name.Trim ('/').Split ('/');
        foreach (GameObject go in Engine.SceneObjects ())
        {
          if (go.name != parts[0] || !go.activeInHierarchy)
            continue;
          if (rooted && (object)go.trans.parentTransform != null)
            continue;
          Transform found = parts.Length == 1 ? go.trans : go.trans.Find (string.Join ("/", parts, 1, parts.Length - 1));
          if ((object)found != null && found.gameObject.activeInHierarchy)
            return found.gameObject;
        }
        return null;
      }
      foreach (GameObject go in Engine.SceneObjects ())
        if (go.name == name && go.activeInHierarchy)
          return go;
      return null;
    }

    public static GameObject FindWithTag (string tag)
    {
      return FindGameObjectWithTag (tag);
    }

    public static GameObject FindGameObjectWithTag (string tag)
    {
      // A tag that is not defined finds nothing and gives null in this stub, unlike Unity, which
      // throws a UnityException for a tag missing from the tag list.
      foreach (GameObject go in Engine.SceneObjects ())
        if (go.tagName == tag && go.activeInHierarchy)
          return go;
      return null;
    }
  }
}

// Stand-in for the Unity engine (UnityEngine.Transform): position, rotation, scale and the parent/child tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Transform : Component, IEnumerable
  {
    internal Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform> ();
    Vector3 localPos = Vector3.zero;
    Quaternion localRot = Quaternion.identity;
    Vector3 localScl = Vector3.one;

    internal Transform ()
    {
    }


    public Vector3 localPosition
    {
      get { return localPos; }
      set { localPos = value; }
    }

    public Quaternion localRotation
    {
      get { return localRot; }
      set { localRot = value; }
    }

    public Vector3 localScale
    {
      get { return localScl; }
      set { localScl = value; }
    }

    public Vector3 localEulerAngles
    {
      get { return localRot.eulerAngles; }
      set { localRotation = Quaternion.Euler (value); }
    }

    public Vector3 position
    {
      get { return (object)parentTransform == null ? localPos : parentTransform.TransformPoint (localPos); }
      set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
    }

    public Quaternion rotation
    {
      get { return (object)parentTransform == null ? localRot : parentTransform.rotation * localRot; }
      set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
    }

    public Vector3 eulerAngles
    {
      get { return rotation.eulerAngles; }
      set { rotation = Quaternion.Euler (value); }
    }

    public Vector3 lossyScale
    {
      // Multiplies scales axis by axis and ignores rotation. Unity derives lossyScale from the
      // world matrix, so a child turned 90 degrees about z under a parent scaled (2, 1, 1) gives
      // (1, 2, 1) there but (2, 1, 1) here.
      get { return (object)parentTransform == null ? localScl : Vector3.Scale (parentTransform.lossyScale, localScl); }
    }

    // ---- hierarchy ----

    public Transform parent
    {
      get { return parentTransform; }
      set { SetParent (value, true); }
    }

    public void SetParent (Transform newParent, bool worldPositionStays)
    {
      if ((object)newParent == parentTransform)
        return;
      for (Transform t = newParent; (object)t != null; t = t.parentTransform)
        if (t == (object)this)
        {
          Debug.LogError ("Cannot make a transform a child of itself or its children");
          return;
        }
      Vector3 pos = position;
      Quaternion rot = rotation;
      Vector3 scale = lossyScale;
      DetachFromParent ();
      if ((object)newParent != null)
      {
        parentTransform = newParent;
        newParent.children.Add (this);
      }
      if (worldPositionStays)
      {
        position = pos;
        rotation = rot;
        Vector3 ps = (object)parentTransform == null ? Vector3.one : parentTransform.lossyScale;
        localScale = new Vector3 (ps.x == 0f ? scale.x : scale.x / ps.x, ps.y == 0f ? scale.y : scale.y / ps.y, ps.z == 0f ? scale.z : scale.z / ps.z);
      }
      if ((object)gameObject != null)
        Engine.RefreshActive (gameObject);
    }

    internal void DetachFromParent ()
    {
      if ((object)parentTransform != null)
        parentTransform.children.Remove (this);
      parentTransform = null;
    }

    // Links a child without any message (used while building templates and clones).
    internal void AddChildRaw (Transform child)
    {
      child.parentTransform = this;
      children.Add (child);
    }

    public int childCount
    {
      get { return children.Count; }
    }

    public Transform Find (string name)
    {
      if (name == null)
        return null;
      Transform current = this;
      foreach (string part in name.Split ('/'))
      {
        Transform next = null;
        foreach (Transform child in current.children)
          if (child.name == part && !child.destroyed)
          {
            next = child;
            break;
          }
        if ((object)next == null)
          return null;
        current = next;
      }
      return current;
    }

    public Transform FindChild (string name)
    {
      return Find (name);
    }

    public IEnumerator GetEnumerator ()
    {
      // Walks a copy of the child list taken when the loop starts, so reparenting inside a foreach
      // skips nothing; Unity's enumerator reads each child by index from the live list.
      return children.ToArray ().GetEnumerator ();
    }

    // ---- space conversion ----

    public Vector3 TransformPoint (Vector3 p)
    {
      for (Transform t = this; (object)t != null; t = t.parentTransform)
        p = t.localRot * Vector3.Scale (t.localScl, p) + t.localPos;
      return p;
    }

    public Vector3 InverseTransformPoint (Vector3 p)
    {
      if ((object)parentTransform != null)
        p = parentTransform.InverseTransformPoint (p);
      p = Quaternion.Inverse (localRot) * (p - localPos);
      return new Vector3 (localScl.x == 0f ? 0f : p.x / localScl.x, localScl.y == 0f ? 0f : p.y / localScl.y, localScl.z == 0f ? 0f : p.z / localScl.z);
    }

    // ---- movement ----

    public void Rotate (Vector3 eulerAngles, Space relativeTo)
    {
      Quaternion q = Quaternion.Euler (eulerAngles);
      if (relativeTo == Space.Self)
        localRotation = localRot * q;
      else
        rotation = q * rotation;
    }

    public void Rotate (float xAngle, float yAngle, float zAngle)
    {
      Rotate (new Vector3 (xAngle, yAngle, zAngle), Space.Self);
    }
  }
}

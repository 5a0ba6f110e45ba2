// Stand-in for the Unity engine (UnityEngine.Transform): position, rotation, scale and the parent/child tree.
using System;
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

    public bool hasChanged { get; set; }

    public Vector3 localPosition
    {
      get { return localPos; }
      set { localPos = value; hasChanged = true; }
    }

    public Quaternion localRotation
    {
      get { return localRot; }
      set { localRot = value; hasChanged = true; }
    }

    public Vector3 localScale
    {
      get { return localScl; }
      set { localScl = value; hasChanged = true; }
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
      get { return (object)parentTransform == null ? localScl : Vector3.Scale (parentTransform.lossyScale, localScl); }
    }

    public Vector3 forward
    {
      get { return rotation * Vector3.forward; }
      set { rotation = Quaternion.LookRotation (value); }
    }

    public Vector3 up
    {
      get { return rotation * Vector3.up; }
      set { rotation = Quaternion.FromToRotation (Vector3.up, value); }
    }

    public Vector3 right
    {
      get { return rotation * Vector3.right; }
      set { rotation = Quaternion.FromToRotation (Vector3.right, value); }
    }

    public Matrix4x4 localToWorldMatrix
    {
      get
      {
        Matrix4x4 m = Matrix4x4.TRS (localPos, localRot, localScl);
        return (object)parentTransform == null ? m : parentTransform.localToWorldMatrix * m;
      }
    }

    public Matrix4x4 worldToLocalMatrix
    {
      get { return localToWorldMatrix.inverse; }
    }

    // ---- hierarchy ----

    public Transform parent
    {
      get { return parentTransform; }
      set { SetParent (value, true); }
    }

    public void SetParent (Transform newParent)
    {
      SetParent (newParent, true);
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

    public Transform root
    {
      get
      {
        Transform t = this;
        while ((object)t.parentTransform != null)
          t = t.parentTransform;
        return t;
      }
    }

    public int childCount
    {
      get { return children.Count; }
    }

    public Transform GetChild (int index)
    {
      return children[index];
    }

    public int GetSiblingIndex ()
    {
      return (object)parentTransform == null ? 0 : parentTransform.children.IndexOf (this);
    }

    public void SetSiblingIndex (int index)
    {
      if ((object)parentTransform == null)
        return;
      List<Transform> list = parentTransform.children;
      list.Remove (this);
      list.Insert (Mathf.Clamp (index, 0, list.Count), this);
    }

    public void SetAsFirstSibling ()
    {
      SetSiblingIndex (0);
    }

    public void SetAsLastSibling ()
    {
      SetSiblingIndex (int.MaxValue);
    }

    public void DetachChildren ()
    {
      foreach (Transform child in children.ToArray ())
        child.SetParent (null, true);
    }

    public bool IsChildOf (Transform parent)
    {
      for (Transform t = this; (object)t != null; t = t.parentTransform)
        if (t == (object)parent)
          return true;
      return false;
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
      return children.ToArray ().GetEnumerator ();
    }

    // ---- space conversion ----

    public Vector3 TransformPoint (Vector3 p)
    {
      for (Transform t = this; (object)t != null; t = t.parentTransform)
        p = t.localRot * Vector3.Scale (t.localScl, p) + t.localPos;
      return p;
    }

    public Vector3 TransformPoint (float x, float y, float z)
    {
      return TransformPoint (new Vector3 (x, y, z));
    }

    public Vector3 InverseTransformPoint (Vector3 p)
    {
      if ((object)parentTransform != null)
        p = parentTransform.InverseTransformPoint (p);
      p = Quaternion.Inverse (localRot) * (p - localPos);
      return new Vector3 (localScl.x == 0f ? 0f : p.x / localScl.x, localScl.y == 0f ? 0f : p.y / localScl.y, localScl.z == 0f ? 0f : p.z / localScl.z);
    }

    public Vector3 InverseTransformPoint (float x, float y, float z)
    {
      return InverseTransformPoint (new Vector3 (x, y, z));
    }

    public Vector3 TransformDirection (Vector3 direction)
    {
      return rotation * direction;
    }

    public Vector3 TransformDirection (float x, float y, float z)
    {
      return TransformDirection (new Vector3 (x, y, z));
    }

    public Vector3 InverseTransformDirection (Vector3 direction)
    {
      return Quaternion.Inverse (rotation) * direction;
    }

    public Vector3 InverseTransformDirection (float x, float y, float z)
    {
      return InverseTransformDirection (new Vector3 (x, y, z));
    }

    public Vector3 TransformVector (Vector3 vector)
    {
      return TransformPoint (vector) - TransformPoint (Vector3.zero);
    }

    public Vector3 InverseTransformVector (Vector3 vector)
    {
      return InverseTransformPoint (vector) - InverseTransformPoint (Vector3.zero);
    }

    // ---- movement ----

    public void Translate (Vector3 translation)
    {
      Translate (translation, Space.Self);
    }

    public void Translate (Vector3 translation, Space relativeTo)
    {
      if (relativeTo == Space.World)
        position += translation;
      else
        position += TransformDirection (translation);
    }

    public void Translate (float x, float y, float z)
    {
      Translate (new Vector3 (x, y, z), Space.Self);
    }

    public void Translate (float x, float y, float z, Space relativeTo)
    {
      Translate (new Vector3 (x, y, z), relativeTo);
    }

    public void Translate (Vector3 translation, Transform relativeTo)
    {
      if ((object)relativeTo == null)
        position += translation;
      else
        position += relativeTo.TransformDirection (translation);
    }

    public void Rotate (Vector3 eulerAngles)
    {
      Rotate (eulerAngles, Space.Self);
    }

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

    public void Rotate (float xAngle, float yAngle, float zAngle, Space relativeTo)
    {
      Rotate (new Vector3 (xAngle, yAngle, zAngle), relativeTo);
    }

    public void Rotate (Vector3 axis, float angle)
    {
      Rotate (axis, angle, Space.Self);
    }

    public void Rotate (Vector3 axis, float angle, Space relativeTo)
    {
      Quaternion q = Quaternion.AngleAxis (angle, axis);
      if (relativeTo == Space.Self)
        localRotation = localRot * q;
      else
        rotation = q * rotation;
    }

    public void RotateAround (Vector3 point, Vector3 axis, float angle)
    {
      Quaternion q = Quaternion.AngleAxis (angle, axis);
      position = point + q * (position - point);
      rotation = q * rotation;
    }

    public void LookAt (Transform target)
    {
      LookAt (target.position, Vector3.up);
    }

    public void LookAt (Transform target, Vector3 worldUp)
    {
      LookAt (target.position, worldUp);
    }

    public void LookAt (Vector3 worldPosition)
    {
      LookAt (worldPosition, Vector3.up);
    }

    public void LookAt (Vector3 worldPosition, Vector3 worldUp)
    {
      Vector3 d = worldPosition - position;
      if (d.sqrMagnitude > 1E-10f)
        rotation = Quaternion.LookRotation (d, worldUp);
    }
  }
}

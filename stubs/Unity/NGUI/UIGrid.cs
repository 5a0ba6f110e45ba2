// Stand-in for NGUI 2.x (Tasharen Entertainment): UIGrid, lays its children out in cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
  public enum Arrangement
  {
    Horizontal
  }

  public Arrangement arrangement = Arrangement.Horizontal;
  public int maxPerLine = 0;
  public float cellWidth = 200f;
  public float cellHeight = 200f;
  public bool repositionNow = false;
  public bool sorted = false;
  public bool hideInactive = true;

  bool mStarted = false;

  void Start ()
  {
    mStarted = true;
    Reposition();
  }

  void Update ()
  {
    if (repositionNow)
    {
      repositionNow = false;
      Reposition();
    }
  }

  // Places the (active) children cell by cell, row by row or column by column; sorted by name
  // when sorted is set.
  public void Reposition ()
  {
    if (!mStarted)
    {
      repositionNow = true;
      return;
    }

    List<Transform> list = new List<Transform>();
    foreach (Transform t in transform)
    {
      if (t != null && (!hideInactive || t.gameObject.activeInHierarchy)) list.Add(t);
    }
    if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

    int x = 0;
    int y = 0;
    foreach (Transform t in list)
    {
      float depth = t.localPosition.z;
      t.localPosition = (arrangement == Arrangement.Horizontal) ?
        new Vector3(cellWidth * x, -cellHeight * y, depth) :
        new Vector3(cellWidth * y, -cellHeight * x, depth);

      if (++x >= maxPerLine && maxPerLine > 0)
      {
        x = 0;
        ++y;
      }
    }
  }
}

// Stand-in for NGUI 2.x (Tasharen Entertainment): UITextList, a scrolling list of text lines
// shown through its label (the newest maxEntries lines, one per line).
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
  public UILabel textLabel;
  public int maxEntries = 50;

  List<string> mParagraphs = new List<string>();

  public void Add (string text)
  {
    mParagraphs.Add(text);
    while (maxEntries > 0 && mParagraphs.Count > maxEntries) mParagraphs.RemoveAt(0);
    UpdateVisibleText();
  }

  public void Clear ()
  {
    mParagraphs.Clear();
    UpdateVisibleText();
  }

  void UpdateVisibleText ()
  {
    if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
    if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
  }
}

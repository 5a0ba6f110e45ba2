// Stand-in for the project's own addition to its NGUI 2.x copy: UIEnhancedPopupList, a
// UIPopupList whose items are objects. Choosing an item (setting selection) shows it on the
// text label and calls onSelectionChange with it. As NGUI's UIPopupList, a click opens the
// drop-down list: a child object per item, named and labelled by its text; a click on one chooses
// it and closes the list, a second click on the popup list closes it.
using System.Collections.Generic;
using UnityEngine;

public class UIEnhancedPopupList : MonoBehaviour
{
  public delegate void OnSelectionChange (object item);

  public UILabel textLabel;
  public List<object> items = new List<object>();
  public OnSelectionChange onSelectionChange;

  object mSelectedItem;
  GameObject mDropDown;

  public object selection
  {
    get { return mSelectedItem; }
    set
    {
      if (Equals(mSelectedItem, value)) return;
      mSelectedItem = value;
      if (textLabel != null) textLabel.text = value != null ? value.ToString() : "";
      if (onSelectionChange != null) onSelectionChange(mSelectedItem);
    }
  }

  void OnClick ()
  {
    if (mDropDown != null)
    {
      Close();
      return;
    }
    mDropDown = new GameObject("Drop-down List");
    mDropDown.layer = gameObject.layer;
    mDropDown.transform.parent = transform;
    foreach (object item in items)
    {
      object chosen = item;
      GameObject go = new GameObject(item.ToString());
      go.layer = gameObject.layer;
      go.transform.parent = mDropDown.transform;
      go.AddComponent<UILabel>().text = item.ToString();
      go.AddComponent<BoxCollider>();
      go.AddComponent<UIButton>();
      UIEventListener.Get(go).onClick = _ =>
      {
        Close();
        selection = chosen;
      };
    }
  }

  void Close ()
  {
    Destroy(mDropDown);
    mDropDown = null;
  }
}

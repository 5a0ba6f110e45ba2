// Stand-in for the project's own addition to its NGUI 2.x copy: UIEnhancedPopupList, a
// UIPopupList whose items are objects. Choosing an item (setting selection) shows it on the
// text label and calls onSelectionChange with it.
using System.Collections.Generic;
using UnityEngine;

public class UIEnhancedPopupList : MonoBehaviour
{
  public delegate void OnSelectionChange (object item);

  public UILabel textLabel;
  public List<object> items = new List<object>();
  public OnSelectionChange onSelectionChange;

  object mSelectedItem;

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
}

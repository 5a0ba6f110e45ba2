// Prints what a person sees on the screen: the active views, bottom first, each with its active
// elements (labels' text, buttons, slider values, input text).
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Player
{
  public static class ScreenPrinter
  {
    public const string UICameraPath = "/UI Root/Camera";
    public const string PopupCameraPath = "/UI Root/PopupCamera";

    // The active views, bottom first: those under the UI camera, then the popups in the order
    // they were opened (the last one is on top).
    public static List<UIView> Views ()
    {
      List<UIView> views = new List<UIView> ();
      foreach (string path in new[] { UICameraPath, PopupCameraPath })
      {
        GameObject camera = GameObject.Find (path);
        if (camera == null)
          continue;
        foreach (Transform child in camera.transform)
        {
          UIView view = child.GetComponent<UIView> ();
          if (view != null && child.gameObject.activeInHierarchy)
            views.Add (view);
        }
      }
      return views;
    }

    public static bool IsPopup (UIView view)
    {
      Transform parent = view.transform.parent;
      return parent != null && parent.gameObject == GameObject.Find (PopupCameraPath);
    }

    public static string Describe ()
    {
      StringBuilder text = new StringBuilder ();
      List<UIView> views = Views ();
      if (views.Count == 0)
        text.AppendLine ("(no view)");
      foreach (UIView view in views)
      {
        text.Append (IsPopup (view) ? "popup " : "view ").AppendLine (view.gameObject.name);
        Walk (view.transform, 1, text);
      }
      return text.ToString ();
    }

    static void Walk (Transform parent, int depth, StringBuilder text)
    {
      foreach (Transform child in parent)
      {
        if (!child.gameObject.activeInHierarchy)
          continue;
        string line = Describe (child.gameObject);
        if (line != null)
          text.Append (' ', 2 * depth).AppendLine (line);
        Walk (child, line != null ? depth + 1 : depth, text);
      }
    }

    // One element: its id (or object name), then what it shows. Null for objects that are
    // neither an element, a sub-view, a button nor an input.
    static string Describe (GameObject go)
    {
      UIElement element = go.GetComponent<UIElement> ();
      UIView subView = go.GetComponent<UIView> ();
      UIButton button = go.GetComponent<UIButton> ();
      UIInput input = go.GetComponent<UIInput> ();
      if (element == null && subView == null && button == null && input == null)
        return null;

      StringBuilder line = new StringBuilder ();
      line.Append (element != null && !string.IsNullOrEmpty (element.ElementId) ? element.ElementId : go.name);
      if (input != null)
        line.Append (" input \"").Append (input.text).Append ('"');
      else
      {
        UILabel label = element != null && element.Label != null ? element.Label : go.GetComponent<UILabel> ();
        if (label != null)
          line.Append (" \"").Append (label.text).Append ('"');
      }
      UISlider slider = go.GetComponent<UISlider> ();
      if (slider != null)
        line.Append (" value ").Append (slider.sliderValue.ToString ("0.##", CultureInfo.InvariantCulture));
      UIEnhancedPopupList popupList = go.GetComponent<UIEnhancedPopupList> ();
      if (popupList != null)
        line.Append (" selected \"").Append (popupList.selection).Append ('"');
      if (button != null || (input == null && go.GetComponent<Collider> () != null))
      {
        bool enabled = (button == null || button.isEnabled) && (element == null || element.IsEnabled);
        line.Append (enabled ? " [button]" : " [button, disabled]");
      }
      return line.ToString ();
    }
  }
}

using UnityEngine;

/// <summary>
/// Localizes the UILabel on its object from Localization: the phrase for key (the label's own text
/// when no key is set), placed and scaled as the phrase says when it carries a transform. It runs
/// on Start unless a view has already localized the label, and again on Localization's "Localize"
/// broadcast.
/// </summary>
public class HBLocalize : MonoBehaviour
{
  public string key;

  public bool HasLocalized { get; set; }

  void Start ()
  {
    if (!HasLocalized)
    {
      Localize();
      HasLocalized = true;
    }
  }

  public void Localize ()
  {
    UILabel label = GetComponent<UILabel>();
    if (label == null)
    {
      return;
    }
    if (string.IsNullOrEmpty(key))
    {
      key = label.text;
    }

    Localization localization = Localization.instance;
    label.text = localization.Get(key);

    WidgetParams widgetParams;
    if (localization.Dictionary.TryGetValue(key + " Mobile", out widgetParams) || localization.Dictionary.TryGetValue(key, out widgetParams))
    {
      if (widgetParams.HasTransform)
      {
        transform.localPosition = widgetParams.Position;
        transform.localScale = widgetParams.Scale;
      }
    }
  }
}

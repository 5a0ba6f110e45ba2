// Stand-in for NGUI 2.x (Tasharen Entertainment): UISlider, a 0..1 value shown by its
// foreground widget. A change calls onValueChange and sends functionName (default
// "OnSliderChange") with the value to eventReceiver.
using UnityEngine;

public class UISlider : IgnoreTimeScale
{
  public delegate void OnValueChange (float val);

  public Transform foreground;
  public GameObject eventReceiver;
  public string functionName = "OnSliderChange";
  public OnValueChange onValueChange;

  [SerializeField] float rawValue = 1f;

  public float sliderValue
  {
    get { return rawValue; }
    set
    {
      float val = Mathf.Clamp01(value);
      if (val < 0.001f) val = 0f;
      if (val == rawValue) return;
      rawValue = val;
      if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
      {
        eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
      }
      if (onValueChange != null) onValueChange(val);
    }
  }
}

// Stand-in for NGUI 2.x (Tasharen Entertainment): UISlider, a 0..1 value shown by its
// foreground widget. A change calls onValueChange and sends functionName (default
// "OnSliderChange") with the value to eventReceiver.
using UnityEngine;

public class UISlider : IgnoreTimeScale
{
  public delegate void OnValueChange (float val);

  public static UISlider current;

  public Transform foreground;
  public GameObject eventReceiver;
  public string functionName = "OnSliderChange";
  public OnValueChange onValueChange;
  public int numberOfSteps = 0;

  [SerializeField] float rawValue = 1f;

  public float sliderValue
  {
    get
    {
      float val = rawValue;
      if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
      return val;
    }
    set { Set(value, false); }
  }

  void Set (float input, bool force)
  {
    float val = Mathf.Clamp01(input);
    if (val < 0.001f) val = 0f;

    float prevStep = sliderValue;
    rawValue = val;
    float nextStep = sliderValue;

    if (force || prevStep != nextStep)
    {
      if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
      {
        current = this;
        eventReceiver.SendMessage(functionName, nextStep, SendMessageOptions.DontRequireReceiver);
        current = null;
      }
      if (onValueChange != null) onValueChange(nextStep);
    }
  }
}

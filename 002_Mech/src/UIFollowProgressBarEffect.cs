using UnityEngine;

/// <summary>
/// Follows a Slider, and reacts to Changes in its Progress.
/// </summary>
[RequireComponent(typeof (UIValueEffect))]
public class UIFollowProgressBarEffect : MonoBehaviour
{
    private UIValueEffect uiValueEffect;
    public UISlider SliderToFollow;
    
    private void Awake()
    {
        uiValueEffect = GetComponent<UIValueEffect>();
        // SliderToFollow must be assigned in the inspector before Awake runs.
        SliderToFollow.onValueChange += OnSliderValueChanged;
    }

    /// <summary>
    /// Updates the value indicator to that of the Slider.
    /// </summary>
    /// <param name="newValue">The new value of the slider.</param>
    private void OnSliderValueChanged(float newValue)
    {
        uiValueEffect.TargetValue = newValue;
    }
}

using UnityEngine;

/// <summary>
/// Applies a Effect when The associated TweenedValue Changes
/// </summary>
public class UIValueEffect : MonoBehaviour
{
    /// <summary>
    /// Curves to use when changing and settling the value.
    /// </summary>
    public AnimationCurve ValueOverTime, ScaleOverTime, ColorOverTime;

    private float startValue, currentValue, valueDelta, targetValue;
    private bool inTransition;

    private float startTime;

    private Vector3 originalScale;
    private Color originalColor;

    /// <summary>
    /// The Colour to Transition to when the value increases
    /// </summary>
    public Color IncreaseColor = Color.green;

    /// <summary>
    /// The Colour to Transition to when the value decreases.
    /// </summary>
    public Color DecreaseColor = Color.red;

    private UILabel label;
    private UISlider slider;

    /// <summary>
    /// string format for displaying current value.
    /// </summary>
    public string format = "N0";

    /// <summary>
    /// Time it takes to tween the value.
    /// </summary>
    public float TransitionTime = 1.0f;

    /// <summary>
    /// If its a slider lets set the max value so we have it right!
    /// </summary>
    public float SliderMax = 1.0f;

    /// <summary>
    /// Current value.
    /// </summary>
    public float CurrentValue
    {
        get { return currentValue; }
        set { ResetValue(value); }
    }

    /// <summary>
    /// Target Value to Transition to
    /// </summary>
    public float TargetValue
    {
        get { return targetValue; }
        set { SetValue(value); }
    }

    private void Awake()
    {
        label = GetComponent<UILabel>();
        slider = GetComponent<UISlider>();

        if (label != null)
        {
            originalColor = label.color;
        }
        else
        {
            // Without a UILabel, a UISlider with a foreground widget is required here.
            originalColor = slider.foreground.GetComponent<UIWidget>().color;
        }
        originalScale = transform.localScale;
    }

    private void SetValue(float value)
    {
        // A new target starts from the value shown now, so a retarget part-way through carries on
        // smoothly.
        startValue = currentValue;
        targetValue = value;
        startTime = Time.time;
        // The sign of the delta picks between the increase and decrease colours. For example,
        // going from 10 to 4 gives -6, which uses DecreaseColor.
        valueDelta = targetValue - startValue;
        inTransition = true;
    }

    private void ResetValue(float value)
    {
        startValue = value;
        targetValue = value;
        currentValue = value;
        if (inTransition)
        {
            transform.localScale = originalScale;
            SetWidgetColor(originalColor);
        }
        inTransition = false;
        UpdateValue();
    }

    private void Update()
    {
        if (!inTransition)
        {
            return;
        }

        var deltaTime = Time.time - startTime;

        // Progress goes from 0 to 1 over TransitionTime. For example, 0.5s into a 1s transition
        // gives 0.5. It can pass 1 on the last frame.
        var progress = deltaTime/TransitionTime;

        currentValue = startValue + ValueOverTime.Evaluate(progress)*valueDelta;

        var newColorT = ColorOverTime.Evaluate(progress);

        // The colour blends linearly from the original colour to the change colour by the curve
        // value t.
        var newColor = originalColor*(1 - newColorT);

        var o = valueDelta > 0 ? IncreaseColor*newColorT : DecreaseColor*newColorT;

        SetWidgetColor(newColor + o);

        transform.localScale = originalScale*ScaleOverTime.Evaluate(progress);



        // After the time runs out, the value, scale and colour snap to their final states.
        if (deltaTime > TransitionTime)
        {
            inTransition = false;
            currentValue = targetValue;
            transform.localScale = originalScale;
            SetWidgetColor(originalColor);
        }

        UpdateValue();
    }

    private void SetWidgetColor(Color color)
    {
        if (label != null)
        {
            label.color = color;
        }
        else
        {
            slider.foreground.GetComponent<UIWidget>().color = color;
        }
    }

    private void UpdateValue()
    {
        if (label != null)
        {
            label.text = currentValue.ToString(format);
        }

        if (slider != null)
        {
            // The slider shows the value scaled by SliderMax. For example, a value of 50 with a
            // SliderMax of 100 gives 0.5.
            slider.sliderValue = currentValue/SliderMax;
        }
    }
}

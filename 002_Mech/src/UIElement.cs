using UnityEngine;
using System;

/// <summary>
/// Controls individual UI Elements of a UIView
/// </summary>
[ExecuteInEditMode]
public class UIElement : MonoBehaviour
{
    public string ElementId;
    public string ValueFormat = string.Empty;

    /// <summary>
    /// When false, clicks and selection changes on this element are ignored.
    /// </summary>
    public bool IsEnabled = true;

    public UILabel Label;
    public UISprite Sprite;
    public UIEnhancedPopupList PopupList;
    public UISlider Slider;
    public UIButton Button;
    public UIView UISubView;
    public UITextList TextList;
    public UITexture Texture;
    private UIValueEffect valueEffect; // Get Effect, If Null somehow don't try and set.

    private UIView parentUIView;
    public UIView ParentUIView
    {
        get { return parentUIView; }
    }

    /// <summary>
    /// Clicks are ignored while this shared counter is negative.
    /// </summary>
    public static int GlobalEnabledCounter = 0;

    private class ClickEventWrapper
    {
        private readonly int maxCallCount;
        private readonly Action<UIElement> onClicked;

        private int callCount;

        public ClickEventWrapper(Action<UIElement> onClicked, int maxCallCount)
        {
            this.maxCallCount = maxCallCount;
            this.onClicked = onClicked;
        }

        public void OnClicked(UIElement uiElement)
        {
            if (maxCallCount > 0)
            {
                // When maxCallCount is zero or less, calls are unlimited. Otherwise the handler
                // removes itself on its Nth call, and that final call still runs.
                if (++callCount == maxCallCount)
                {
                    uiElement.OnClickEvent -= OnClicked;
                }
            }
            onClicked(uiElement);
        }

        protected bool Equals(ClickEventWrapper other)
        {
            // Wrappers count as equal when they wrap the same delegate, whatever their call
            // limits.
            return Equals(onClicked, other.onClicked);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ClickEventWrapper) obj);
        }

        public override int GetHashCode()
        {
            return (onClicked != null ? onClicked.GetHashCode() : 0);
        }
    }

    private Action<UIElement> OnClickEvent;

    /// <summary>
    /// Invoked with the new item when the popup list selection changes.
    /// </summary>
    public Action<UIElement, object> OnSelectionChangeEvent;

    /// <summary>
    /// Helper for Renderer heirachies, caches the original label text.
    /// </summary>
    internal String CachedOriginalLabelText;

    private void Awake()
    {
        if (Label == null)
        {
            Label = TryGetLabel();
        }

        if (Sprite == null)
        {
            Sprite = TryGetSprite();
        }

        if (PopupList == null)
        {
            PopupList = GetComponent<UIEnhancedPopupList>();
        }

        if (Slider == null)
        {
            Slider = GetComponent<UISlider>();
        }

        if (Button == null)
        {
            Button = GetComponent<UIButton>();
        }

        if (UISubView == null)
        {
            UISubView = GetComponent<UIView>();
        }

        if (UISubView == null)
        {
            // A UIView on this same object takes priority over one found in a child.
            UISubView = GetComponentInChildren<UIView>();
        }

        if (TextList == null)
        {
            TextList = GetComponent<UITextList>();
        }

        if (Texture == null)
        {
            Texture = GetComponent<UITexture>();
        }

        if (PopupList != null)
        {
            PopupList.onSelectionChange += OnSelectionChange;
        }

        valueEffect = GetComponent<UIValueEffect>();

        // The search starts at the parent, so a UIView on this object is not taken as its own
        // parent view.
        parentUIView = CheckForUIView(transform.parent);
    }

    /// <summary>
    /// Enables or Disabled the GameObject
    /// </summary>
    /// <param name="show">True to show the gameObject, false to hide it.</param>
    public void ShowElement(bool show)
    {
        gameObject.SetActive(show);
    }

    public void SetEnabled(bool isEnabled)
    {
        IsEnabled = isEnabled;
    }

    /// <summary>
    /// Tweens the alpha of this GameObject to the given value using TweenAlpha.
    /// </summary>
    /// <param name="duration">How many seconds the effect should take to change alpha.</param>
    /// <param name="alpha">The target alpha for the tween.</param>
    public void SetAlpha(float duration, float alpha)
    {
        TweenAlpha.Begin(gameObject, duration, alpha);
    }

    public void SetValue(float value)
    {
        if (valueEffect != null)
        {
            // With a value effect present, it animates the label and slider, and ValueFormat is
            // not used.
            valueEffect.TargetValue = value;
        }
        else
        {
            if (this.Label != null)
            {
                Label.text = value.ToString(ValueFormat);
            }

            if (Slider != null)
            {
                Slider.sliderValue = value;
            }
        }
    }

    public float GetValue()
    {
        if (valueEffect != null)
        {
            return valueEffect.TargetValue;
        }

        // Without a value effect the shown value is not read back, and the method returns 0.
        return 0f;
    }


    private UIView CheckForUIView(Transform thisTransform)
    {
        var uiView = thisTransform.GetComponent<UIView>();

        if (uiView == null)
        {
            return thisTransform.parent != null ? CheckForUIView(thisTransform.parent) : null;
        }

        return uiView;
    }

    protected void OnClick()
    {
        if (!IsEnabled || GlobalEnabledCounter < 0)
        {
            Debug.Log("(" + name + ") Clicked whiled disabled");
            return;
        }

        if (OnClickEvent != null)
        {
            OnClickEvent(this);
        }
        else // Uses of OnClick_EventName will get a log when click not captured.
        {
            Debug.LogWarning("(" + name + ") No Event Handler defined for this OnClick event.");
        }
    }

    protected void OnSelectionChange(object item)
    {
        // Selection changes made while disabled are dropped, and the same warning is logged as
        // when no handler is set.
        if (IsEnabled && OnSelectionChangeEvent != null)
        {
            OnSelectionChangeEvent(this, item);
        }
        else // Uses of OnClick_EventName will get a log when click not captured.
        {
            Debug.LogWarning("(" + name + ") No Event Handler defined for this OnSelectionChanged event.");
        }
    }

    /// <summary>
    /// Attempts to find a label on this object or in a child called "Label".
    /// </summary>
    /// <returns></returns>
    private UILabel TryGetLabel()
    {
        var uiLabel = GetComponent<UILabel>();
        if (uiLabel == null)
        {
            var labelObject = FindInChildren(transform, "Label");

            if (labelObject != null)
            {
                uiLabel = labelObject.GetComponent<UILabel>();
            }
            return uiLabel;
        }
        return uiLabel;
    }

    /// <summary>
    /// Attempts to find a sprite on this object or in a child called "Foreground".
    /// </summary>
    /// <returns></returns>
    private UISprite TryGetSprite()
    {
        var uiSprite = GetComponent<UISprite>();
        if (uiSprite == null)
        {
            var foregroundObject = FindInChildren(transform, "Foreground");

            if (foregroundObject != null)
            {
                uiSprite = foregroundObject.GetComponent<UISprite>();
            }
            return uiSprite;
        }
        return uiSprite;
    }

    /// <summary>
    /// Searches the direct children of a Transform for a GameObject with the Given Name
    /// Returns null if not found
    /// </summary>
    /// <param name="parent">The Transform to look in</param>
    /// <param name="name">The name of the Object to search for</param>
    /// <returns>The object or null</returns>    
    private static GameObject FindInChildren(Transform parent, string name)
    {
        foreach (Transform childTransform in parent)
        {
            var childGo = childTransform.gameObject;
            if (childGo.name == name)
            {
                return childGo;
            }
        }
        return null;
    }

    /// <summary>
    /// Simply adds the onclicked action.
    /// </summary>
    /// <param name="onClicked">What to call when OnClicked is made.</param>
    /// <param name="maxCallCount">How many calls do we allow, 0 or - means unlimited, otherwise this is removed after N.</param>
    public void RegisterClickEvent(Action<UIElement> onClicked, int maxCallCount)
    {
        var wrappedController = new ClickEventWrapper(onClicked, maxCallCount);

        if (OnClickEvent != null)
        {
            var invocations = OnClickEvent.GetInvocationList();

            foreach (var invokable in invocations)
            {
                // The wrapper equality stops the same delegate from being registered twice. A
                // second registration with a different limit is ignored.
                if (invokable.Target.Equals(wrappedController))
                {
                    return; // Don't re-add it.
                }
            }
        }

        OnClickEvent += wrappedController.OnClicked;
    }
}

/*
 * Base for controllers that animate a set of panels inside one UIView. The constructor creates a
 * throwaway T only to read its Types array. It then seeds panelsVisibility from each type's
 * IsActiveByDefault. That dictionary is keyed by PanelType instances, whose hash is their index.
 * The PlayTween helpers look up a tween component for an enum element on the view and play it
 * forward or backward over ANIMATION_TIME seconds after an optional delay.
 */
using System;
using System.Collections.Generic;
using Toolbox.Util;

namespace Mech.UI.Views.PanelControls
{
    public abstract class PanelsController<T> where T : PanelType, new()
    {
        protected const float ANIMATION_TIME = 0.5f;

        protected UIView UIView;
        protected TaskManager taskManager;
        protected PanelType[] types;
        protected readonly Dictionary<PanelType, bool> panelsVisibility = new Dictionary<PanelType, bool>();

        protected PanelsController(UIView uiView, TaskManager taskManager)
        {
            this.UIView = uiView;
            this.taskManager = taskManager;
            this.types = new T().Types;
            foreach (PanelType type in this.types)
            {
                panelsVisibility[type] = type.IsActiveByDefault();
            }
        }

        protected Array PanelTypes
        {
            get { return Enum.GetValues(typeof(T)); }
        }

        protected void PlayTweenPosition(Enum el, bool forward, float delay = 0)
        {
            this.UIView.GetComponent<TweenPosition>(el).Play(forward, ANIMATION_TIME, delay);
        }

        protected void PlayTweenAlpha(Enum el, bool forward, float delay = 0)
        {
            this.UIView.GetComponent<TweenAlpha>(el).Play(forward, ANIMATION_TIME, delay);
        }

        protected void PlayTweenRotation(Enum el, bool forward, float delay = 0)
        {
            this.UIView.GetComponent<TweenRotation>(el).Play(forward, ANIMATION_TIME, delay);
        }
    }
}

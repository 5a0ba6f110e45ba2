using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Mech.Tests.Stubs
{
  // The NGUI stand-in: clicks and typing reach the widgets as NGUI's messages, and widgets,
  // sliders and tweens keep their state.
  public class NguiTests : IDisposable
  {
    public NguiTests ()
    {
      EngineHost.Reset();
    }

    public void Dispose ()
    {
      EngineHost.Reset();
    }

    private class Receiver : MonoBehaviour
    {
      public readonly List<string> Got = new List<string>();

      protected void OnClick () { Got.Add("OnClick"); }
      private void OnSubmit (string text) { Got.Add("OnSubmit " + text); }
      private void Pressed (GameObject go) { Got.Add("Pressed " + go.name); }
    }

    private static GameObject UICameraObject (string name, int layer)
    {
      GameObject go = new GameObject(name);
      go.layer = layer;
      go.AddComponent<Camera>();
      go.AddComponent<UICamera>();
      return go;
    }

    private static GameObject Button (string name, Transform parent)
    {
      GameObject go = new GameObject(name);
      go.transform.parent = parent;
      go.AddComponent<BoxCollider>();
      go.AddComponent<UIButton>();
      return go;
    }

    [Fact]
    public void AClickSendsOnClickToTheObjectAndItsListenersUnlessTheButtonIsDisabled ()
    {
      GameObject camera = UICameraObject("Camera", 0);
      GameObject button = Button("btn", camera.transform);
      Receiver receiver = button.AddComponent<Receiver>();
      int listened = 0;
      UIEventListener.Get(button).onClick += go => listened++;

      Assert.True(UICamera.Click(button));
      Assert.Equal(new[] { "OnClick" }, receiver.Got);
      Assert.Equal(1, listened);
      Assert.Same(button, UICamera.selectedObject);

      button.GetComponent<UIButton>().isEnabled = false;
      Assert.False(button.GetComponent<Collider>().enabled);
      Assert.False(UICamera.Click(button));
      Assert.Single(receiver.Got);
    }

    [Fact]
    public void WhileThePopupCameraAloneIsOnOnlyPopupsTakeClicks ()
    {
      GameObject camera = UICameraObject("Camera", 0);
      GameObject popupCamera = UICameraObject("PopupCamera", LayerMask.NameToLayer("Mech_Upper"));
      GameObject viewButton = Button("view_btn", camera.transform);
      GameObject popupButton = Button("popup_btn", popupCamera.transform);

      camera.GetComponent<UICamera>().enabled = false;

      Assert.False(UICamera.Click(viewButton));
      Assert.True(UICamera.Click(popupButton));
      Assert.Same(camera.GetComponent<Camera>(), NGUITools.FindCameraForLayer(0));
    }

    [Fact]
    public void UIButtonMessageSendsItsFunctionToTheTarget ()
    {
      GameObject button = Button("btn", null);
      GameObject target = new GameObject("target");
      Receiver receiver = target.AddComponent<Receiver>();
      UIButtonMessage message = button.AddComponent<UIButtonMessage>();
      message.target = target;
      message.functionName = "Pressed";

      UICamera.Click(button);

      Assert.Equal(new[] { "Pressed btn" }, receiver.Got);
    }

    [Fact]
    public void TypedTextShowsOnTheInputsLabelAndEnterSubmitsIt ()
    {
      GameObject input = new GameObject("input_name");
      GameObject labelObject = new GameObject("Label");
      labelObject.transform.parent = input.transform;
      UILabel label = labelObject.AddComponent<UILabel>();
      label.text = "Your name";
      Receiver receiver = input.AddComponent<Receiver>();
      UIInput uiInput = input.AddComponent<UIInput>();

      Assert.True(UICamera.Type(input, "Bobb\b"));
      Assert.Equal("Bob", uiInput.text);
      Assert.Equal("Bob", label.text);

      UICamera.Type(input, "\n");
      Assert.Equal(new[] { "OnSubmit Bob" }, receiver.Got);
      Assert.Null(UICamera.selectedObject);

      uiInput.text = "";
      Assert.Equal("Your name", label.text);
    }

    [Fact]
    public void ASliderReportsItsNewValue ()
    {
      UISlider slider = new GameObject("slider").AddComponent<UISlider>();
      float reported = -1f;
      slider.onValueChange += value => reported = value;

      slider.sliderValue = 0.25f;

      Assert.Equal(0.25f, slider.sliderValue);
      Assert.Equal(0.25f, reported);
    }

    [Fact]
    public void ATweenReachesItsEndStateAndCallsOnFinished ()
    {
      GameObject go = new GameObject("faded");
      UISprite sprite = go.AddComponent<UISprite>();
      TweenAlpha tween = TweenAlpha.Begin(go, 0.1f, 0f);
      bool finished = false;
      tween.onFinished += t => finished = true;

      Assert.True(EngineHost.RunUntil(() => finished, 5));
      Assert.Equal(0f, sprite.alpha);
      Assert.False(tween.enabled);

      tween.Play(false, 0.1f, 0f);
      Assert.True(EngineHost.RunUntil(() => !tween.enabled, 5));
      Assert.Equal(1f, sprite.alpha);
    }
  }
}

using System;
using System.Collections.Generic;
using Mech.SceneControllers;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.Util.Resources;
using UI.View;
using UnityEngine;

/// <summary>
/// Base of every screen, panel, popup and list entry. A controller is created with new, gets its
/// [Inject] fields filled and is then initialized, which registers it with the GUI service. Enable
/// loads the view prefab "UI/ViewPrefabs/" + ViewFilePath, parents it under the UI camera and binds
/// it; Disable hides the view and keeps it for the next Enable; Destroy throws it away.
/// </summary>
public abstract class ViewController : InitializeDependency
{
  public const string DefaultUICameraLocation = "/UI Root/Camera";

  private const string VIEW_PREFABS_PATH = "UI/ViewPrefabs/";

  [Inject]
  protected MechGuiService mechGame;

  [Inject]
  protected HBGResources hbgResources;

  /// <summary>
  /// True while the view is shown, from just before OnEnabled until Disable.
  /// </summary>
  protected bool enabled;

  public event Action<ViewController> OnControllerDisabled;

  private readonly List<SubViewControllerInfo> subViewControllers = new List<SubViewControllerInfo>();

  /// <summary>
  /// Callbacks waiting for the view; each runs once, when the view is next shown.
  /// </summary>
  private readonly List<Action<UIView>> onLoadedActions = new List<Action<UIView>>();

  /// <summary>
  /// The view object this controller instantiated itself; a sub view handed in from outside is
  /// never destroyed here.
  /// </summary>
  private GameObject loadedView;

  private bool loading;
  private LoadingStatus viewLoadingStatus;

  /// <summary>
  /// Raised when a load is dropped, so a view arriving for an older Enable is thrown away.
  /// </summary>
  private int loadNumber;

  public UIView UIView { get; set; }

  public UIView View
  {
    get { return UIView; }
  }

  public bool IsEnabled
  {
    get { return enabled; }
  }

  /// <summary>
  /// Path of the view prefab below "UI/ViewPrefabs/", e.g. "MainMenu/MainMenuUI2D".
  /// </summary>
  public abstract string ViewFilePath { get; }

  /// <summary>
  /// The object the view is parented under.
  /// </summary>
  protected virtual string UICameraLocation
  {
    get { return DefaultUICameraLocation; }
  }

  /// <summary>
  /// When true, the camera drawing the UI_3D layer is off while this view is shown.
  /// </summary>
  protected virtual bool Disables3DUICamera
  {
    get { return false; }
  }

  public virtual bool Selected { get; set; }

  public virtual void Initialize ()
  {
    mechGame.RegisterViewController(this);
    InitializeController();
  }

  protected virtual void InitializeController ()
  {
  }

  protected virtual void OnEnabled ()
  {
  }

  protected virtual void OnDisabled ()
  {
  }

  /// <summary>
  /// Resets the controller's own UI state; subclasses add what they keep.
  /// </summary>
  protected internal virtual void ClearControllerState ()
  {
  }

  /// <summary>
  /// Shows the view, loading it first if there is none yet, and calls onViewEnabled with it. The
  /// returned status completes once the view is loaded.
  /// </summary>
  public virtual LoadingStatus Enable (Action<UIView> onViewEnabled = null)
  {
    if (onViewEnabled != null)
    {
      onLoadedActions.Add(onViewEnabled);
    }

    if (loading)
    {
      return viewLoadingStatus;
    }

    if (enabled)
    {
      RunLoadedActions();
      return LoadingStatus.COMPLETED_LOADING_STATUS("ViewController:" + ViewFilePath);
    }

    if (UIView != null)
    {
      // A view hidden by Disable is shown again rather than loaded a second time.
      UIView.gameObject.SetActive(true);
      BindView();
      return LoadingStatus.COMPLETED_LOADING_STATUS("ViewController:" + ViewFilePath);
    }

    loading = true;
    int number = ++loadNumber;
    viewLoadingStatus = hbgResources.Instantiate<UIView>(VIEW_PREFABS_PATH + ViewFilePath, view => OnViewLoaded(view, number));
    return viewLoadingStatus;
  }

  private void OnViewLoaded (UIView view, int number)
  {
    if (number != loadNumber)
    {
      // Disabled or destroyed while loading.
      UnityEngine.Object.Destroy(view.gameObject);
      return;
    }
    loading = false;

    // Parenting keeps the local layout the prefab was made with.
    Transform viewTransform = view.transform;
    Vector3 localPosition = viewTransform.localPosition;
    Quaternion localRotation = viewTransform.localRotation;
    Vector3 localScale = viewTransform.localScale;
    viewTransform.parent = GameObject.Find(UICameraLocation).transform;
    viewTransform.localPosition = localPosition;
    viewTransform.localRotation = localRotation;
    viewTransform.localScale = localScale;

    view.HbgResources = hbgResources;
    loadedView = view.gameObject;
    UIView = view;
    BindView();
  }

  /// <summary>
  /// The sub views are shown first: a controller's OnEnabled hands its sub controllers their data.
  /// </summary>
  private void BindView ()
  {
    enabled = true;
    Update3duiCameraControl(false, false);
    EnableSubViewsControllers();
    OnEnabled();
    if (!enabled)
    {
      // OnEnabled closed the view again.
      return;
    }
    EnableDynamicViewControllers();
    RunLoadedActions();
  }

  private void RunLoadedActions ()
  {
    List<Action<UIView>> actions = new List<Action<UIView>>(onLoadedActions);
    onLoadedActions.Clear();
    foreach (Action<UIView> action in actions)
    {
      action(UIView);
    }
  }

  /// <summary>
  /// Runs the action with the view now if it is shown, otherwise once it is.
  /// </summary>
  public void ExecuteWhenLoaded (Action<UIView> action)
  {
    if (enabled)
    {
      action(UIView);
    }
    else
    {
      onLoadedActions.Add(action);
    }
  }

  /// <summary>
  /// Hides the view (kept for the next Enable) or drops a view still loading, then raises
  /// OnControllerDisabled.
  /// </summary>
  public virtual void Disable ()
  {
    if (loading)
    {
      loading = false;
      loadNumber++;
      RaiseControllerDisabled();
      return;
    }

    if (enabled)
    {
      DisableSubViewsControllers();
      enabled = false;
      OnDisabled();
      UIView.gameObject.SetActive(false);
      Update3duiCameraControl(true, false);
      RaiseControllerDisabled();
    }
  }

  /// <summary>
  /// Disables the controller and destroys the view it loaded.
  /// </summary>
  public virtual void Destroy ()
  {
    Disable();
    if (loadedView != null)
    {
      UnityEngine.Object.Destroy(loadedView);
      loadedView = null;
      UIView = null;
    }
  }

  private void RaiseControllerDisabled ()
  {
    if (OnControllerDisabled != null)
    {
      OnControllerDisabled(this);
    }
  }

  /// <summary>
  /// Switches the UI_3D camera off (enable false) or back on, for controllers that hide it, or
  /// always when force is set.
  /// </summary>
  protected void Update3duiCameraControl (bool enable, bool force)
  {
    if (Disables3DUICamera || force)
    {
      UI3DCameraControl.Enable(enable);
    }
  }

  /// <summary>
  /// The sub controller is enabled with this view (viewElement null) or with the sub view of that
  /// element whenever this controller is enabled.
  /// </summary>
  protected void RegisterSubViewController (SubViewController subViewController, object viewElement)
  {
    subViewControllers.Add(new SubViewControllerInfo(subViewController, viewElement));
  }

  protected void EnableSubViewsControllers ()
  {
    foreach (SubViewControllerInfo info in subViewControllers)
    {
      info.controller.UIView = info.viewElement == null ? UIView : UIView.GetSubView(info.viewElement);
      info.controller.Enable();
    }
  }

  protected void DisableSubViewsControllers ()
  {
    foreach (SubViewControllerInfo info in subViewControllers)
    {
      info.controller.Disable();
    }
  }

  /// <summary>
  /// Dynamic view controllers load their own views and register with the GUI service, not with
  /// their parent, so a parent has none to enable.
  /// </summary>
  protected void EnableDynamicViewControllers ()
  {
  }

  public ViewController GetSubViewControllerByViewElement (string viewElementName)
  {
    foreach (SubViewControllerInfo info in subViewControllers)
    {
      if (info.viewElement != null && info.viewElement.ToString() == viewElementName)
      {
        return info.controller;
      }
    }
    return null;
  }

  public bool TryRegisterButtonHandler (string buttonName, Action<UIElement> onClicked)
  {
    return UIView != null && UIView.TrySetButtonHandler(buttonName, onClicked);
  }

  public void SetElementEnabled (object element, bool isEnabled)
  {
    UIView.SetElementEnabled(element, isEnabled);
  }

  public bool TrySetElementEnabled (object element, bool isEnabled)
  {
    return UIView != null && UIView.TrySetElementEnabled(element, isEnabled);
  }

  public virtual void SetAllElementsEnabled (bool enabled)
  {
    if (UIView != null)
    {
      UIView.SetAllElementsEnabled(enabled);
    }
  }
}

/*
 * Tests how view controllers load, show, hide and remove their views on the engine host. xUnit
 * builds a new instance for each test, so the constructor gives every test a fresh scene: the
 * engine reset, a game container holding the config, a "UI Root/Camera" pair to parent views
 * under, and an injector whose dependency fields provide the GUI service, the factory, resources
 * and a test screen. Dispose gathers engine exceptions, resets the engine and deletes the test's
 * temporary folder. The tests cover enable, disable and destroy, sub-controllers, destroying
 * during loading, and loading a prefab patched in the cache folder.
 */
using System;
using System.IO;
using Mech.GameData;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.Util;
using Toolbox.Util.Resources;
using UI.View;
using UnityEngine;
using Xunit;

namespace Mech.Tests.UI
{
  public class ViewControllerTests : IDisposable
  {
    /// <summary>
    /// A screen on the patcher's view prefab that counts its hooks.
    /// </summary>
    public class TestViewController : ViewController
    {
      public int Enabled;
      public int Disabled;
      /// <summary>
      /// -1 means OnEnabled has not yet run.
      /// </summary>
      public int SubEnabledWhenOnEnabled = -1;
      public readonly TestSubViewController Sub = new TestSubViewController();

      public override string ViewFilePath => "PatcherView";

      public void RegisterSub (object element)
      {
        RegisterSubViewController(Sub, element);
      }

      protected override void OnEnabled ()
      {
        Enabled++;
        // Records the sub-controller's count at the moment OnEnabled runs, to show that the sub
        // was enabled first.
        SubEnabledWhenOnEnabled = Sub.Enabled;
      }

      protected override void OnDisabled ()
      {
        Disabled++;
      }
    }

    public class TestSubViewController : SubViewController
    {
      public int Enabled;

      protected override void OnEnabled ()
      {
        Enabled++;
      }
    }

    public class TestPopup : DynamicViewController
    {
      public override string ViewFilePath => "Popups/BlockingPopupView";
    }

    /// <summary>
    /// Its dependency fields hold the objects the tests use; the properties expose them.
    /// </summary>
    public class UiTestInjector : MilaDexInjector
    {
      [Dependency] private SYRINIAResources syriniaResources = new SYRINIAResources();
      [Dependency] private ViewControllerFactory viewControllerFactory = new ViewControllerFactory();
      [Dependency] private MechGuiService mechGuiService = new MechGuiService();
      [Dependency] private TestViewController testViewController = new TestViewController();

      public ViewControllerFactory Factory => viewControllerFactory;
      public MechGuiService Gui => mechGuiService;
      public TestViewController Screen => testViewController;
    }

    private readonly UiTestInjector injector;
    private readonly GameObject camera;
    /// <summary>
    /// The container keeps this same config object, so a test can change the loading method after
    /// construction.
    /// </summary>
    private readonly MechConfig config = new MechConfig { AssetBundleLoadingMethod = ResourceLoadingMethod.LOCAL_REFERENCE };
    /// <summary>
    /// A new folder name per test instance, deleted in Dispose.
    /// </summary>
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "uifw-tests-" + Guid.NewGuid().ToString("N"));

    public ViewControllerTests ()
    {
      EngineHost.Reset();
      EngineHost.IsEditor = true;
      EngineHost.PersistentDataPath = dataPath;

      GameObject container = new GameObject("_GameContainer");
      // The container stays inactive while the config is set, so its startup hooks, which Unity
      // defers on an inactive object, see the config.
      container.SetActive(false);
      container.AddComponent<GameContainer>().MechConfig = config;
      container.SetActive(true);

      GameObject uiRoot = new GameObject("UI Root");
      camera = new GameObject("Camera");
      camera.transform.parent = uiRoot.transform;

      injector = new GameObject("Injector").AddComponent<UiTestInjector>();
    }

    public void Dispose ()
    {
      // Read before Reset, which clears the engine's state.
      Exception[] exceptions = EngineHost.Exceptions;
      EngineHost.Reset();
      if (Directory.Exists(dataPath))
      {
        Directory.Delete(dataPath, true);
      }
      // Asserted last, so a failure still leaves the folder deleted and the engine reset.
      Assert.Empty(exceptions);
    }

    private static void RunUntilDone (LoadingStatus status)
    {
      // Fails if the status is not done within the limit of 5 given to RunUntil.
      Assert.True(EngineHost.RunUntil(() => status.IsDone, 5));
    }

    [Fact]
    public void EnableLoadsTheViewUnderTheCameraThenDisableHidesAndDestroyRemovesIt ()
    {
      TestViewController screen = injector.Screen;
      Assert.Same(screen, injector.Gui.TryGetViewController<TestViewController>());

      UIView seen = null;
      int disabledEvents = 0;
      screen.OnControllerDisabled += _ => disabledEvents++;
      // Loading is asynchronous: the view exists only after the engine has run.
      LoadingStatus status = screen.Enable(view => seen = view);
      Assert.False(status.IsDone);
      Assert.False(screen.IsEnabled);
      RunUntilDone(status);

      Assert.True(screen.IsEnabled);
      Assert.Equal(1, screen.Enabled);
      Assert.Same(screen.UIView, seen);
      Assert.Same(camera.transform, screen.UIView.transform.parent);
      Assert.Equal("PatcherView(Clone)", screen.UIView.name);
      Assert.NotNull(screen.UIView.HbgResources);
      Assert.Single(screen.UIView.TryGetElements("Message"));

      int ran = 0;
      // The view is loaded already, so the action runs at once.
      screen.ExecuteWhenLoaded(_ => ran++);
      Assert.Equal(1, ran);

      screen.Disable();
      Assert.False(screen.IsEnabled);
      Assert.Equal(1, screen.Disabled);
      Assert.Equal(1, disabledEvents);
      Assert.False(screen.UIView.gameObject.activeSelf);

      // The hidden view is shown again, not loaded anew.
      UIView hidden = screen.UIView;
      // The hidden view is reused, so the status is done at once.
      Assert.True(screen.Enable().IsDone);
      Assert.Same(hidden, screen.UIView);
      Assert.True(hidden.gameObject.activeSelf);
      Assert.Equal(2, screen.Enabled);

      screen.Destroy();
      Assert.Null(screen.UIView);
      Assert.Equal(2, screen.Disabled);
      Assert.Equal(2, disabledEvents);
      // Removing the object from the scene takes effect only when a frame runs.
      EngineHost.RunFrame();
      Assert.Null(GameObject.Find("/UI Root/Camera/PatcherView(Clone)"));
    }

    [Fact]
    public void SubViewControllersAreEnabledWithTheirSubViewBeforeOnEnabled ()
    {
      TestViewController screen = injector.Screen;
      // Registered with a null element, the sub-controller gets the screen's own view.
      screen.RegisterSub(null);
      RunUntilDone(screen.Enable());

      Assert.Equal(1, screen.SubEnabledWhenOnEnabled);
      Assert.Equal(1, screen.Sub.Enabled);
      Assert.True(screen.Sub.IsEnabled);
      Assert.Same(screen.UIView, screen.Sub.UIView);

      screen.Disable();
      Assert.False(screen.Sub.IsEnabled);
      // Disabling the screen disables the sub and releases its view.
      Assert.Null(screen.Sub.UIView);
    }

    [Fact]
    public void DestroyWhileLoadingDropsTheViewAndReportsTheControllerDisabled ()
    {
      TestPopup popup = injector.Factory.CreateViewController<TestPopup>();
      // The factory registers the popup with the GUI service under its type name.
      Assert.Contains(popup, injector.Gui.GetViewControllers("TestPopup"));

      int disabledEvents = 0;
      popup.OnControllerDisabled += _ => disabledEvents++;
      LoadingStatus status = popup.Enable();
      // Destroyed before any frame has run, so the view is still loading.
      popup.Destroy();
      Assert.Equal(1, disabledEvents);

      // The load still finishes, but its view is dropped rather than attached.
      RunUntilDone(status);
      EngineHost.RunFrame();
      Assert.False(popup.IsEnabled);
      Assert.Null(popup.UIView);
      Assert.Null(GameObject.Find("/UI Root/Camera/BlockingPopupView(Clone)"));
    }

    [Fact]
    public void WithAssetBundlesAPatchedPrefabInTheCacheFolderIsLoadedInsteadOfTheResourcesOne ()
    {
      config.AssetBundleLoadingMethod = ResourceLoadingMethod.ASSETBUNDLES_REMOTE;
      string bundleFolder = Path.Combine(dataPath, "GameData", "UI", "ViewPrefabs");
      Directory.CreateDirectory(bundleFolder);
      // The file gives the prefab as the engine host reads it, with a "Patched" child that marks
      // the cached copy.
      File.WriteAllText(Path.Combine(bundleFolder, "PatcherView.unity3d"),
        "<GameObject name=\"PatcherView\"><UIView ViewName=\"PatcherView\"/><GameObject name=\"Patched\"/></GameObject>");

      TestViewController screen = injector.Screen;
      RunUntilDone(screen.Enable());
      Assert.NotNull(screen.UIView.transform.Find("Patched"));

      TestPopup popup = injector.Factory.CreateViewController<TestPopup>();
      RunUntilDone(popup.Enable());
      Assert.Equal("BlockingPopupView(Clone)", popup.UIView.name);
      // No cached file exists for the popup, so its view comes from the Resources prefab.
      Assert.Null(popup.UIView.transform.Find("Patched"));
    }
  }
}

// The player's part: sets the stand-in engine up as a player build and builds the Startup scene
// as the Unity scene holds it.
using System;
using Mech.Android;
using Mech.GameData;
using Mech.Injection;
using Mech.Music;
using UnityEngine;

namespace Player
{
  public static class StartupScene
  {
    public const string Name = "Startup";

    // Sets the engine up as an Android player build whose PlayerPrefs live in dataPath, then
    // builds the Startup scene with the game server at host:port and MechConfig.TutorialEnabled
    // as given. The game starts on the frames that follow (EngineHost.RunFrame).
    public static void Build (string host, int port, string dataPath, bool tutorialEnabled = false)
    {
      EngineHost.Platform = RuntimePlatform.Android;
      EngineHost.IsEditor = false;
      EngineHost.PersistentDataPath = dataPath;
      EngineHost.LoadedLevelName = Name;
      BuildObjects (host, port, tutorialEnabled);
    }

    // A Unity scene wakes its objects once they all exist: each root is built inactive and then
    // activated, in an order in which every Awake finds the objects it looks up.
    static void BuildObjects (string host, int port, bool tutorialEnabled)
    {
      GameObject uiRoot = Inactive ("UI Root");
      uiRoot.AddComponent<UIRoot> ();
      // The view prefabs carry no layer, so the camera that draws the views draws the default
      // layer; popups go to the popup camera, on the layer PopupService leaves on.
      AddUICamera (uiRoot, "Camera", 0);
      AddUICamera (uiRoot, "PopupCamera", LayerMask.NameToLayer ("Mech_Upper"));

      GameObject shipRoot = Inactive ("ShipRoot");
      shipRoot.tag = "ShipRoot";

      GameObject shipCamera = Inactive ("Ship3DCamera");
      shipCamera.tag = "Ship3DCamera";
      shipCamera.AddComponent<Camera> ();

      // GameAnalytics' tracker, switched on by GameAnalyticsService.
      GameObject tracker = Inactive ("GA_SystemTracker");
      GA_SystemTracker systemTracker = tracker.AddComponent<GA_SystemTracker> ();

      GameObject container = Inactive (GameContainer.GAME_CONTAINER_INSTANCE_NAME);
      GameContainer gameContainer = container.AddComponent<GameContainer> ();
      gameContainer.MechConfig = Config (host, port, tutorialEnabled);
      gameContainer.GameAnalyticsObject = systemTracker;
      container.AddComponent<MechConquestAndroidMonoBehaviour> ();
      container.AddComponent<MechConquestBrowserCallbacks> ();

      GameObject injector = Inactive ("Injector");
      injector.AddComponent<MechInjector> ();

      uiRoot.SetActive (true);
      shipRoot.SetActive (true);
      shipCamera.SetActive (true);
      container.SetActive (true);
      injector.SetActive (true);
    }

    static GameObject Inactive (string name)
    {
      GameObject go = new GameObject (name);
      go.SetActive (false);
      return go;
    }

    static void AddUICamera (GameObject uiRoot, string name, int layer)
    {
      GameObject go = new GameObject (name);
      go.layer = layer;
      go.transform.parent = uiRoot.transform;
      // A UI camera draws its own layer only.
      go.AddComponent<Camera> ().cullingMask = 1 << layer;
      go.AddComponent<UICamera> ();
    }

    // The MechConfig as set in the Inspector: every server entry points at the given server;
    // TutorialEnabled as given; the music clips of Resources/Sound; the rest keep the values Unity
    // gives unset fields.
    static MechConfig Config (string host, int port, bool tutorialEnabled)
    {
      MechConfig config = new MechConfig ();
      config.TutorialEnabled = tutorialEnabled;
      config.TestFacebookAuthToken = "";
      config.ClientVersionName = "";
      config.MusicConfig = new MusicConfig { MainMenuMusicSoundName = "MainMenuMusic", GalaxyMapMusicSoundName = "GalaxyMapMusic", BattleMusicSoundName = "BattleMusic" };
      config.EditorServerInfo = Server (host, port);
      config.DevServerInfo = Server (host, port);
      config.TestServerInfo = Server (host, port);
      config.LiveServerInfo = Server (host, port);
      config.WebPlayerDevAssetBundlesUrl = "";
      config.WebPlayerTestAssetBundlesUrl = "";
      config.WebPlayerProdAssetBundlesUrl = "";
      config.FacebookConfigs = new MechConfig.FacebookConfiguration[0];
      return config;
    }

    static MechConfig.ServerInfo Server (string host, int port)
    {
      return new MechConfig.ServerInfo { ServerAddress = host, ServerPort = port };
    }
  }
}

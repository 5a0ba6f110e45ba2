// Stand-in for the game server. Listens on 127.0.0.1, greets each connection with SM_INIT
// (supported client versions, server time, the client config), keeps the accounts and their player
// state in memory and answers the client's requests with the game's own packet classes; also serves
// the patch files over HTTP at the URL_FOR_PATCH it announces. Usable in-process (tests) or from
// the console program.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mech.Config;
using Mech.Network;
using Mech.Network.Packets;
using Mech.StaticData;
using Toolbox.Network.Packets;
using UnityEngine;

namespace GameServer
{
  public class Server
  {
    private const string CLIENT_VERSION_PATH = "BuildInfo/client_version";
    private const int TICK_MS = 1000;

    private readonly object sync = new object();
    private readonly List<ClientSession> sessions = new List<ClientSession>();

    private TcpListener listener;
    private PatchFileServer patchFileServer;
    private ServerPacketFactory packetFactory;
    private string configJson;
    private LoginHandler loginHandler;
    private PlayerRequestsHandler playerRequestsHandler;
    /// <summary>
    /// The battles players ask for and fight.
    /// </summary>
    internal BattleRequestsHandler Battles { get; private set; }
    private ShopRequestsHandler shopRequestsHandler;
    private ResearchRequestsHandler researchRequestsHandler;
    private HangarRequestsHandler hangarRequestsHandler;
    private ShipEconomyHandler shipEconomyHandler;
    private Timer tickTimer;
    private MailHandler mailHandler;
    private AlliesHandler alliesHandler;
    private RankingHandler rankingHandler;

    /// <summary>
    /// How long a galactic war lasts (ms; a new war starts when it ends) and each planet's conflict
    /// in it. A change counts from the next war or conflict on.
    /// </summary>
    public long GalacticWarMillis = 7L * 24 * 60 * 60 * 1000;
    public long PlanetWarMillis = 24L * 60 * 60 * 1000;

    /// <summary>
    /// The running galactic war, its players and bulletin board.
    /// </summary>
    internal GalacticWarHandler GalacticWars { get; private set; }

    /// <summary>
    /// Folder served over HTTP as the patch files (set before Start); null serves none.
    /// </summary>
    public string PatchFolder;

    /// <summary>
    /// The patch version announced as CLIENT_ASSETBUNDLE_PATCH_VERSION (set before Start); 0 means
    /// there is nothing to patch.
    /// </summary>
    public int PatchVersion;

    /// <summary>
    /// The client versions announced in SM_INIT; Start sets the game's own (BuildInfo/client_version)
    /// unless set before. A TEST or PROD client whose version is not listed must update.
    /// </summary>
    public int[] SupportedVersions;

    /// <summary>
    /// Whether a shutdown is announced (AnnounceShutdown); logins get it with the state.
    /// </summary>
    public bool ShuttingDown { get; private set; }

    /// <summary>
    /// The accounts, known once started.
    /// </summary>
    internal AccountStore Accounts { get; private set; }

    /// <summary>
    /// Completes achievements as the players meet them.
    /// </summary>
    internal AchievementsHandler Achievements { get; private set; }

    /// <summary>
    /// The game port, known once started.
    /// </summary>
    public int Port { get; private set; }

    /// <summary>
    /// URL_FOR_PATCH as announced: the patch file server's address, {0} standing for the platform.
    /// </summary>
    public string PatchUrl { get; private set; }

    /// <summary>
    /// Loads the static data, starts the patch file server and listens on 127.0.0.1 at the port
    /// (0: any free port; see Port).
    /// </summary>
    public void Start (int port)
    {
      StaticDataLoader staticDataLoader = new StaticDataLoader();
      staticDataLoader.Initialize();
      StaticData staticData = staticDataLoader.DATA;

      packetFactory = new ServerPacketFactory();
      if (SupportedVersions == null)
      {
        SupportedVersions = new[] { ClientVersion() };
      }

      patchFileServer = new PatchFileServer(PatchFolder);
      patchFileServer.Start();
      PatchUrl = "http://" + patchFileServer.EndPoint + "/{0}";
      ClientConfigValues clientConfig = new ClientConfigValues(PatchUrl, PatchVersion);
      configJson = clientConfig.ToJson();

      StatePackets statePackets = new StatePackets(staticData);
      AccountStore accounts = new AccountStore(staticData, clientConfig.GetIntList(ClientConfigKey.MECH_COLOR_PALETTE)[0]);
      Accounts = accounts;
      loginHandler = new LoginHandler(this, accounts, statePackets, staticData);
      playerRequestsHandler = new PlayerRequestsHandler();
      Battles = new BattleRequestsHandler(this, accounts, statePackets, staticDataLoader, clientConfig);
      shopRequestsHandler = new ShopRequestsHandler(accounts, statePackets, staticData, clientConfig);
      researchRequestsHandler = new ResearchRequestsHandler(statePackets, staticData, clientConfig);
      hangarRequestsHandler = new HangarRequestsHandler(accounts, statePackets, staticData, clientConfig);
      shipEconomyHandler = new ShipEconomyHandler(staticData, accounts, statePackets, clientConfig);
      GalacticWars = new GalacticWarHandler(this, accounts, statePackets, staticData, clientConfig, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
      mailHandler = new MailHandler(statePackets, staticData);
      alliesHandler = new AlliesHandler(this, accounts, statePackets);
      rankingHandler = new RankingHandler(this);
      Achievements = new AchievementsHandler(this, accounts, statePackets, staticData);
      hangarRequestsHandler.Achievements = Achievements;
      shipEconomyHandler.Achievements = Achievements;
      researchRequestsHandler.Achievements = Achievements;
      shopRequestsHandler.Achievements = Achievements;

      listener = new TcpListener(IPAddress.Loopback, port);
      listener.Start();
      Port = ((IPEndPoint)listener.LocalEndpoint).Port;
      Thread thread = new Thread(AcceptLoop);
      thread.IsBackground = true;
      thread.Name = "GameServer accept";
      thread.Start();
      tickTimer = new Timer(_ => Tick(), null, TICK_MS, TICK_MS);
    }

    /// <summary>
    /// Stops listening and drops every client with SM_CONNECTION_CLOSED(SERVER_RESTART), so the
    /// clients try to reconnect later.
    /// </summary>
    public void Stop ()
    {
      tickTimer.Dispose();
      listener.Stop();
      List<ClientSession> closing;
      lock (sync)
      {
        closing = new List<ClientSession>(sessions);
        sessions.Clear();
      }
      foreach (ClientSession session in closing)
      {
        session.Close(ConnectionCloseReason.SERVER_RESTART);
      }
      patchFileServer.Stop();
    }

    /// <summary>
    /// Drops every connection with no word, as a network failure does: the clients reconnect.
    /// </summary>
    public void DropConnections ()
    {
      foreach (ClientSession session in Sessions())
      {
        session.Close();
      }
    }

    /// <summary>
    /// Closes every connection with SM_CONNECTION_CLOSED(reason).
    /// </summary>
    public void CloseConnections (ConnectionCloseReason reason)
    {
      foreach (ClientSession session in Sessions())
      {
        session.Close(reason);
      }
    }

    /// <summary>
    /// Announces (or calls off) a shutdown to every logged-in client with SM_SET_SHUTDOWN_STATE.
    /// </summary>
    public void AnnounceShutdown (bool shuttingDown)
    {
      lock (sync)
      {
        ShuttingDown = shuttingDown;
        foreach (ClientSession session in sessions.FindAll(session => session.Account != null))
        {
          session.Send(new SM_SET_SHUTDOWN_STATE { isShuttingDown = shuttingDown });
        }
      }
    }

    private List<ClientSession> Sessions ()
    {
      lock (sync)
      {
        return new List<ClientSession>(sessions);
      }
    }

    internal void Handle (ClientSession session, Packet packet)
    {
      lock (sync)
      {
        try
        {
          Dispatch(session, packet, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }
        catch (Exception e)
        {
          Console.WriteLine("GameServer: error handling " + packet.GetType().Name + ": " + e);
        }
      }
    }

    internal void Remove (ClientSession session)
    {
      lock (sync)
      {
        sessions.Remove(session);
        // The player's open battle ends with his connection, as with a lost link (a connection whose
        // account another login took has none).
        if (session.Account != null)
        {
          session.Account.Battle = null;
        }
      }
    }

    /// <summary>
    /// The connection the account is logged in on, or null.
    /// </summary>
    internal ClientSession SessionOf (Account account)
    {
      return sessions.Find(session => session.Account == account);
    }

    private void Dispatch (ClientSession session, Packet packet, long now)
    {
      if (packet is CM_AUTH)
      {
        loginHandler.Auth(session, (CM_AUTH)packet, now);
        return;
      }
      if (packet is CM_CREATE_ACC)
      {
        loginHandler.CreateAccount(session, (CM_CREATE_ACC)packet, now);
        return;
      }
      if (session.Account == null)
      {
        session.Close(ConnectionCloseReason.NOT_AUTHED);
        return;
      }
      switch (packet)
      {
        case CM_UPDATE_PLAYER_SETTINGS request:
          playerRequestsHandler.UpdatePlayerSettings(session.Account, request);
          break;
        case CM_SET_SHIP_EXTRA_SKILLS request:
          playerRequestsHandler.SetShipExtraSkills(session.Account, request);
          break;
        case CM_GCM_ID _:
          // The device to push to (an empty id unregisters); the stand-in pushes nothing.
          break;
        // Requests of the ship economy.
        case CM_COLLECT_GOLD request:
          shipEconomyHandler.CollectGold(session, request, now);
          break;
        case CM_BUILD_GOLD_COLLECTOR request:
          shipEconomyHandler.BuildGoldCollector(session, request, now);
          break;
        case CM_BUILD_GOLD_STORAGE request:
          shipEconomyHandler.BuildGoldStorage(session, request, now);
          break;
        case CM_UPGRADE_GOLD_COLLECTOR request:
          shipEconomyHandler.UpgradeGoldCollector(session, request, now);
          break;
        case CM_UPGRADE_GOLD_STORAGE request:
          shipEconomyHandler.UpgradeGoldStorage(session, request, now);
          break;
        case CM_UPGRADE_BUILDING request:
          shipEconomyHandler.UpgradeBuilding(session, request, now);
          break;
        case CM_SHIP_UPGRADE request:
          shipEconomyHandler.UpgradeShip(session, request, now);
          break;
        case CM_BUILD_SHIP request:
          shipEconomyHandler.BuildShip(session, request, now);
          break;
        case CM_INSTANT_BUILD request:
          shipEconomyHandler.InstantBuild(session, request, now);
          break;
        case CM_COLLECT_SMALL_TOKENS request:
          shipEconomyHandler.CollectSmallTokens(session, request);
          break;
        case CM_COLLECT_FRIEND_POINTS _:
          shipEconomyHandler.CollectFriendPoints(session);
          break;

        // Requests of the shop and the research centre.
        case CM_VENDOR_BUY request:
          shopRequestsHandler.VendorBuy(session, request, now);
          break;
        case CM_REQUEST_REFUEL request:
          shopRequestsHandler.Refuel(session, request, now);
          break;
        case CM_REQUEST_GACHA request:
          shopRequestsHandler.Gacha(session, request, now);
          break;
        case CM_GOOGLE_IAB_VERIFY_TRANSACTION request:
          shopRequestsHandler.VerifyGoogleTransaction(session, request);
          break;
        case CM_BUY_TECHNOLOGY request:
          researchRequestsHandler.BuyTechnology(session, request, now);
          break;
        case CM_RESET_TECHNOLOGIES request:
          researchRequestsHandler.ResetTechnologies(session, request);
          break;

        // Requests of the hangar.
        case CM_ASSEMBLE_MECH request:
          hangarRequestsHandler.AssembleMech(session, request, now);
          break;
        case CM_DISASSEMBLE_MECH request:
          hangarRequestsHandler.DisassembleMech(session, request, now);
          break;
        case EquippedMechPartUpdate request:
          hangarRequestsHandler.SwitchMechPart(session, request, now);
          break;
        case MechsOrderUpdate request:
          hangarRequestsHandler.ReorderMechs(session, request);
          break;
        case CM_MECH_CHANGE_NAME request:
          hangarRequestsHandler.RenameMech(session, request);
          break;
        case CM_MECH_PAINT request:
          hangarRequestsHandler.PaintMech(session, request);
          break;
        case CM_ENHANCE_MECH_PART request:
          hangarRequestsHandler.EnhanceMechPart(session, request, now);
          break;

        // Requests of allies, mail and rankings.
        case CM_MAIL_READ request:
          mailHandler.ReadMails(session.Account, request);
          break;
        case CM_MAIL_REMOVE request:
          mailHandler.RemoveMails(session, request, now);
          break;
        case CM_ALLY_INVITE_REQUEST request:
          alliesHandler.Invite(session, request);
          break;
        case CM_ALLY_INVITE_RESPONSE request:
          alliesHandler.Respond(session, request, now);
          break;
        case CM_ALLY_INVITE_CANCEL request:
          alliesHandler.Cancel(session, request);
          break;
        case CM_DETAILED_OTHER_PLAYER_INFO request:
          alliesHandler.Details(session, request);
          break;
        case CM_REQUEST_RANKING request:
          rankingHandler.Ranking(session, request);
          break;

        // Requests of the galactic war.
        case CM_JOIN_GALACTIC_WAR _:
          GalacticWars.Join(session.Account);
          break;
        case CM_JOIN_ALLY_GALACTIC_WAR request:
          GalacticWars.JoinAlly(session.Account, request);
          break;
        case CM_LAND_ON_PLANET request:
          GalacticWars.LandOnPlanet(session.Account, request);
          break;
        case CM_BULLETIN_BOARD _:
          GalacticWars.BulletinBoard(session.Account);
          break;
        case CM_BULLETIN_BOARD_CHANGES _:
          GalacticWars.BulletinBoardChanges(session.Account);
          break;
        case CM_BULLETIN_POST request:
          GalacticWars.BulletinPost(session.Account, request, now);
          break;
        case CM_BULLETIN_REMOVE_POST request:
          GalacticWars.BulletinRemovePost(session.Account, request);
          break;

        // Requests of battles.
        case CM_REQUEST_BATTLE request:
          Battles.RequestBattle(session, request, now);
          break;
        case CM_REQUEST_FRIENDLY_BATTLE request:
          Battles.RequestFriendlyBattle(session, request);
          break;
        case CM_REQUEST_REVENGE_BATTLE request:
          Battles.RequestRevengeBattle(session, request, now);
          break;
        case CM_REQUEST_MINIGAME_REWARD request:
          Battles.RequestMinigameReward(session, request, now);
          break;
        case RequestMatchPacket request:
          Battles.RequestMatch(session, request, now);
          break;
        case CM_REQUEST_PVP_BATTLE request:
          Battles.RequestPvpBattle(session, request);
          break;
        case CM_REQUEST_NPC_BATTLE request:
          Battles.RequestNpcBattle(session, request);
          break;
        case CM_MECH_FIGHT_START request:
          Battles.MechFightStart(session, request, now);
          break;
        case CM_MECH_FIGHT_NEXT_TURN request:
          Battles.MechFightNextTurn(session, request, now);
          break;
        case CM_REPORT_ACCURACY_GRADE request:
          Battles.ReportAccuracyGrade(session, request, now);
          break;
        case CM_REQUEST_WITHDRAW_PVP_BATTLE request:
          Battles.Withdraw(session, request);
          break;

        // Requests of the main menu panels.
        case CM_CONNECT_TO_FACEBOOK _:
          Achievements.ConnectToFacebook(session);
          break;
        case CM_REPORT_FACEBOOK_POST request:
          Achievements.ReportFacebookPost(session.Account, request, now);
          break;
        case CM_ACHIEVEMENT_FB_BRAG request:
          Achievements.Brag(session.Account, request);
          break;

        default:
          Console.WriteLine("GameServer: " + packet.GetType().Name + " is not served");
          break;
      }
    }

    /// <summary>
    /// Once a second: what falls due with time for the logged-in players (the reward of a
    /// finished ship upgrade), and the ends of the galactic war and its planets' conflicts.
    /// </summary>
    internal void Tick ()
    {
      lock (sync)
      {
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        GalacticWars.Tick(now);
        foreach (ClientSession session in sessions)
        {
          if (session.Account != null)
          {
            shipEconomyHandler.PayShipUpgradeRewards(session, now);
          }
        }
      }
    }

    private void AcceptLoop ()
    {
      while (true)
      {
        Socket socket;
        try
        {
          socket = listener.AcceptSocket();
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
        {
          return;
        }
        ClientSession session = new ClientSession(this, socket, packetFactory);
        lock (sync)
        {
          sessions.Add(session);
          session.Send(new SM_INIT
          {
            supportedVersions = SupportedVersions,
            serverTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            configJson = configJson
          });
        }
        session.Start();
      }
    }

    /// <summary>
    /// The server supports the client built from the same data: the number in the game's
    /// BuildInfo/client_version ("TYPE_NUMBER").
    /// </summary>
    private static int ClientVersion ()
    {
      TextAsset clientVersion = (TextAsset)Resources.Load(CLIENT_VERSION_PATH, typeof(TextAsset));
      string text = clientVersion.text.Trim();
      return int.Parse(text.Substring(text.LastIndexOf('_') + 1));
    }
  }
}

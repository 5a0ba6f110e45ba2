using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Mech.Auth;
using Mech.Config;
using Mech.Model.MechParts;
using Mech.Model.Mailbox;
using Mech.Model.Player.Settings;
using Mech.Network;
using Mech.Network.Packets;
using Toolbox.Network.Packets;
using UnityEngine;
using Xunit;

namespace Mech.Tests.GameServer
{
  /// <summary>
  /// The game server stand-in on a loopback port: SM_INIT, account creation, login and the state
  /// it pushes, refusals, shutdown and the patch files.
  /// </summary>
  public class GameServerLoginTests : IDisposable
  {
    private readonly global::GameServer.Server server = new global::GameServer.Server();
    private readonly string folder = Path.Combine(Path.GetTempPath(), "mech-server-" + Guid.NewGuid().ToString("N"));
    private readonly string patchFolder;

    public GameServerLoginTests ()
    {
      EngineHost.Reset();
      patchFolder = Path.Combine(folder, "patch");
      Directory.CreateDirectory(Path.Combine(patchFolder, "Android", "FullPatch"));
      File.WriteAllText(Path.Combine(patchFolder, "Android", "FullPatch", "patch_count.txt"), "1");
      server.PatchFolder = patchFolder;
      server.PatchVersion = 2;
      server.Start(0);
    }

    public void Dispose ()
    {
      server.Stop();
      Directory.Delete(folder, true);
      EngineHost.Reset();
    }

    [Fact]
    public void GreetsWithEveryClientConfigKey ()
    {
      using (GameServerClient client = new GameServerClient(server.Port))
      {
        SM_INIT init = client.Read<SM_INIT>();

        Assert.Equal(new[] { 1 }, init.supportedVersions);
        Assert.InRange(init.serverTime, DateTimeOffset.UtcNow.AddMinutes(-1).ToUnixTimeMilliseconds(), DateTimeOffset.UtcNow.AddMinutes(1).ToUnixTimeMilliseconds());
        JsonArray config = JsonNode.Parse(init.configJson)["config"].AsArray();
        Assert.Equal(Enum.GetNames(typeof(ClientConfigKey)).OrderBy(name => name), config.Select(entry => (string)entry["key"]).OrderBy(name => name));
        Assert.Equal(2, (int)config.Single(entry => (string)entry["key"] == "CLIENT_ASSETBUNDLE_PATCH_VERSION")["value"]);
        Assert.Equal(server.PatchUrl, (string)config.Single(entry => (string)entry["key"] == "URL_FOR_PATCH")["value"]);
      }
    }

    [Fact]
    public void NewAccountIsLoggedInWithItsStartingState ()
    {
      using (GameServerClient client = new GameServerClient(server.Port))
      {
        client.Read<SM_INIT>();
        client.Send(CreateAccount("Tester", ""));

        SM_CREATE_ACC_RESPONSE created = client.Read<SM_CREATE_ACC_RESPONSE>();
        Assert.Equal(AccountCreationResult.SUCCESS, created.result);
        Assert.NotEmpty(created.uniqueIdentifier);
        Assert.NotEmpty(created.password);

        PlayerInfoPacket player = client.Read<PlayerInfoPacket>();
        Assert.Equal("Tester", player.name);
        Assert.Equal(created.uniqueIdentifier, player.userName);
        Assert.Equal(1, player.consecutiveLogins);
        client.Read<SM_PLAYER_SETTINGS>();
        Assert.Empty(client.Read<SM_GALACTIC_WAR_INFO>().planets);
        client.Read<MechPartsInfoPacket>();
        client.Read<SM_PLAYER_INVENTORY>();
        ShipInfoPacket ship = client.Read<ShipInfoPacket>();
        Assert.Equal(1, ship.lvl);
        Assert.Single(ship.collectors);
        Assert.Equal(500, Assert.Single(ship.storages).gold);
        FullMechInfoPacket mech = Assert.Single(ship.mechs);
        Assert.Equal(new[] { MechPartsEquipSlot.PILOT, MechPartsEquipSlot.TORSO, MechPartsEquipSlot.LEFT_ARM, MechPartsEquipSlot.RIGHT_ARM, MechPartsEquipSlot.LEGS },
                     mech.equippedItems.Select(part => part.equipSlot));
        Assert.Equal(ship.shipOid, client.Read<SM_SHIP_EXTRA_SKILLS>().shipOid);
        client.Read<SM_ALLIES_INFO>();
        MailPacket dailyReward = client.Read<MailPacket>();
        Assert.Equal(MailType.DAILY_REWARD, dailyReward.type);
        Assert.Equal(200, dailyReward.creditsAttached);
        client.Read<SM_COMPLETED_ACHIEVEMENTS_INFO>();
        Assert.Equal(Mech.GameState.GameState.MAIN_MENU, client.Read<SM_GAME_STATE>().gameState);
        client.Read<SM_GAME_INITIALIZED>();
      }
    }

    [Fact]
    public void RefusesWhatTheAccountsDoNotAllow ()
    {
      using (GameServerClient client = new GameServerClient(server.Port))
      {
        client.Read<SM_INIT>();

        client.Send(CreateAccount("Tester", "no such referrer"));
        Assert.Equal(AccountCreationResult.REF_NOT_EXIST, client.Read<SM_CREATE_ACC_RESPONSE>().result);
        client.Send(CreateAccount(" ", ""));
        Assert.Equal(AccountCreationResult.ERROR, client.Read<SM_CREATE_ACC_RESPONSE>().result);
        client.Send(Auth("100999", "secret"));
        Assert.Equal(AuthResponse.ACCOUNT_DOESNT_EXIST, client.Read<SM_AUTH_RESPONSE>().authResponse);
        CM_AUTH facebook = Auth("", "");
        facebook.authMethod = AuthenticationMethod.FACEBOOK;
        facebook.authenticationToken = "token";
        client.Send(facebook);
        Assert.Equal(AuthResponse.FACEBOOK_AUTH_ERROR, client.Read<SM_AUTH_RESPONSE>().authResponse);
      }
    }

    [Fact]
    public void LoginKeepsSettingsAndDropsTheOtherConnectionOfTheAccount ()
    {
      using (GameServerClient first = new GameServerClient(server.Port))
      using (GameServerClient second = new GameServerClient(server.Port))
      {
        first.Read<SM_INIT>();
        first.Send(CreateAccount("Tester", ""));
        SM_CREATE_ACC_RESPONSE created = first.Read<SM_CREATE_ACC_RESPONSE>();
        while (!(first.Read() is SM_GAME_INITIALIZED))
        {
        }
        first.Send(new CM_UPDATE_PLAYER_SETTINGS
        {
          updates = new[] { new PlayerSettingPairPacketData { key = PlayerSettingKey.TUTORIAL_1, value = "{\"value\":-1}" } }
        });
        // Answered after the update (a connection's requests are handled in order).
        first.Send(Auth(created.uniqueIdentifier, "wrong"));
        Assert.Equal(AuthResponse.FAILED, first.Read<SM_AUTH_RESPONSE>().authResponse);

        second.Read<SM_INIT>();
        second.Send(Auth(created.uniqueIdentifier, created.password));
        Assert.Equal(AuthResponse.SUCCESS, second.Read<SM_AUTH_RESPONSE>().authResponse);
        Assert.Equal(created.uniqueIdentifier, second.Read<PlayerInfoPacket>().userName);
        Assert.Equal("{\"settings\":[{\"key\":\"TUTORIAL_1\",\"value\":-1}]}", second.Read<SM_PLAYER_SETTINGS>().json);

        Assert.Equal(ConnectionCloseReason.SOMEBODY_LOGGED_IN_ON_ACC, first.Read<SM_CONNECTION_CLOSED>().reason);
        Assert.True(first.IsClosedByServer());
      }
    }

    [Fact]
    public void RequestBeforeLoginClosesTheConnection ()
    {
      using (GameServerClient client = new GameServerClient(server.Port))
      {
        client.Read<SM_INIT>();
        client.Send(new CM_GCM_ID { gcmId = "id" });

        Assert.Equal(ConnectionCloseReason.NOT_AUTHED, client.Read<SM_CONNECTION_CLOSED>().reason);
        Assert.True(client.IsClosedByServer());
      }
    }

    [Fact]
    public void StopTellsTheClientsTheServerRestarts ()
    {
      using (GameServerClient client = new GameServerClient(server.Port))
      {
        client.Read<SM_INIT>();
        server.Stop();

        Assert.Equal(ConnectionCloseReason.SERVER_RESTART, client.Read<SM_CONNECTION_CLOSED>().reason);
        Assert.True(client.IsClosedByServer());
      }
    }

    [Fact]
    public async Task ServesThePatchFolderOverHttp ()
    {
      File.WriteAllText(Path.Combine(folder, "outside.txt"), "secret");
      using (HttpClient http = new HttpClient())
      {
        string platformUrl = string.Format(server.PatchUrl, "Android");

        Assert.Equal("1", await http.GetStringAsync(platformUrl + "/FullPatch/patch_count.txt"));
        Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync(platformUrl + "/FullPatch/FullPatch_0.zip")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync(platformUrl + "/%2E%2E/%2E%2E/outside.txt")).StatusCode);
      }
    }

    private static CM_CREATE_ACC CreateAccount (string playerName, string referrer)
    {
      return new CM_CREATE_ACC
      {
        networkPlatform = NetworkPlatform.NONE,
        authMethod = AuthenticationMethod.SYRINIA_MECH,
        authenticationToken = "",
        playerName = playerName,
        referralsIdentifier = referrer
      };
    }

    private static CM_AUTH Auth (string uniqueIdentifier, string password)
    {
      return new CM_AUTH
      {
        networkPlatform = NetworkPlatform.NONE,
        authMethod = AuthenticationMethod.SYRINIA_MECH,
        authenticationToken = "",
        uniqueIdentifier = uniqueIdentifier,
        password = password
      };
    }
  }
}

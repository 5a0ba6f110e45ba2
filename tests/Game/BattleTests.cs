using System.Linq;
using System.Reflection;
using Mech.Battle;
using Mech.Battle.Pvp;
using Mech.GameData;
using Assets.Scripts.Mech.Model.Galaxy;
using GameServer;
using Mech.Injection;
using Mech.Model.Mailbox;
using Player;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// Battles as a player runs them against another account the server holds (a rival with a
  /// mech of its own) or the static NPC: the request, the matching screen, engaging, choosing a
  /// mech, the fights played turn by turn, withdrawing.
  /// </summary>
  public class BattleTests : IClassFixture<GameDriver>
  {
    private const string MapPath = "/UI Root/Camera/GalacticWarUI2D(Clone)/GalacticMap/SlideableMap/";

    private readonly GameDriver game;

    public BattleTests (GameDriver game)
    {
      this.game = game;
      // The parts of new accounts draw the same skills: the pilot's Shield, Repair and Burn, and
      // Marksman on the others.
      game.Server.Accounts.Random = new Rolls { Value = 3 };
    }

    [Fact]
    public void FriendlyBattleIsFoughtTurnByTurnAndEndsInTheMainMenu ()
    {
      long rivalOid = StartWithRival();
      // The rival's crew quarters are being built: he fights with the focus of the level before.
      ShipState rivalShip = game.Server.Accounts.FindByOid(rivalOid).Ships[0];
      rivalShip.CrewQuarterLvl = 1;
      rivalShip.CrewQuarterBuildEnd = long.MaxValue;
      int turns = 0;
      Service<GlobalEventDispatcher>().OnFightTurnStarted += turn => turns = turn;
      int castSkill = 0;
      Service<GlobalEventDispatcher>().OnFightSkillCastResult += (mech, cast) =>
      {
        if (mech == GameContainer.BattleState.GetPlayerMech())
        {
          castSkill = cast.Skill.SkillId;
        }
      };

      Service<LeaderboardService>().FriendlyBattle(rivalOid);
      WaitFor(() => Active("lbl_enemy_name") != null && Label("lbl_enemy_name") == "Rival");
      Assert.Equal(BattleType.FRIENDLY_PVP, GameContainer.BattleState.BattleType);
      // Neither is in the war: no rank.
      Assert.Equal("-", Label("lbl_ranking"));
      Assert.Equal("-", Label("lbl_enemy_ranking"));
      // A free battle offers no shuffle and no rewards.
      Assert.Null(Active("btn_shuffle"));
      Assert.Null(Active("lbl_reward_credits"));

      ClickWhenEnabled("btn_engage");
      Assert.Equal("Mech 1", Label("lbl_mech_name"));
      Time.timeScale = 20;
      ClickWhenEnabled("btn_battle");
      WaitFor(() => Active("subview_skill_panel") != null);
      Assert.Equal("160/160", Label("lbl_health_info"));
      Assert.EndsWith("/10", Label("lbl_focus_info"));
      // The battle's result is not shown while it is fought.
      Assert.Null(Active("btn_home"));
      // The pilot's third skill, Burn, from the skill panel once the focus pays for it.
      WaitFor(() => GameContainer.BattleState.PlayerFocus >= 5);
      ClickWhenEnabled("btn_action 3");
      Assert.Equal("Burn", Label("lbl_preparing_for_execution"));
      WaitFor(() => castSkill == 6);

      // One mech each: the first fight decides the battle, which shows no result screen.
      Assert.True(EngineHost.RunUntil(MainMenuShown, 60));
      Time.timeScale = 1;
      // Each turn after the first was asked for with CM_MECH_FIGHT_NEXT_TURN.
      Assert.True(turns > 1);
      Assert.Null(GameContainer.BattleState);

      // Another one, withdrawn before its first fight after the confirmation: back to the main menu.
      Service<LeaderboardService>().FriendlyBattle(rivalOid);
      ClickWhenEnabled("btn_engage");
      ClickWhenEnabled("btn_withdraw");
      ClickWhenEnabled("Yes");
      WaitFor(MainMenuShown);
      Assert.Null(GameContainer.BattleState);
      Assert.Null(game.LoggedInAccount().Battle);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RevengeOnTheAssaulterFromTheBaseAssaultMail ()
    {
      string avengerData = game.NewDataPath();
      game.StartAsNewPlayer("Avenger", avengerData);
      Quit();
      game.StartAsNewPlayer("Raider", game.NewDataPath());
      JoinWarAndLandOnAPlanet();
      game.Server.Battles.Random = new Rolls { Value = 30 };
      BattleOnThePlanet();
      WaitFor(() => Active("lbl_enemy_name") != null && Label("lbl_enemy_name") == "Avenger");
      ClickWhenEnabled("btn_engage");
      Time.timeScale = 20;
      ClickWhenEnabled("btn_battle");
      Assert.True(EngineHost.RunUntil(() => Active("lbl_battle_won_result") != null && Label("lbl_battle_won_result") != "", 60));
      Time.timeScale = 1;
      Quit();

      // The assaulted player's mailbox holds the base assault mail, whose revenge matches the raider.
      game.Start(avengerData);
      WaitFor(MainMenuShown);
      Account avenger = game.LoggedInAccount();
      CloseAllPopups();
      // On no planet the revenge is refused before its fuel is paid.
      Click("btn_more_mail");
      WaitFor(() => Active("grp_base_assaulted") != null);
      Assert.Equal("Raider", Label("lbl_msg"));
      Assert.Equal("50", Label("lbl_reward"));
      ClickWhenEnabled("btn_revenge");
      WaitFor(() => Active("ErrorPopupView(Clone)") != null);
      Assert.Equal("ERROR", Label("Message"));
      Assert.Equal(20, GameContainer.Player.SelectedShip.Fuel);
      Assert.Null(avenger.Battle);
      CloseAllPopups();

      JoinWarAndLandOnAPlanet();
      GalacticWarState war = game.Server.GalacticWars.War;
      game.Server.GalacticWars.AddMemberPoints(avenger, war.Members.Values.Single(member => member.Account.PlayerName == "Raider").Points);
      Click("btn_back");
      WaitFor(MainMenuShown);
      Click("btn_more_mail");
      ClickWhenEnabled("btn_revenge");
      WaitFor(() => Active("lbl_enemy_name") != null && Label("lbl_enemy_name") == "Raider");
      Assert.Equal(BattleType.BASE_ASSAULT_REVENGE, GameContainer.BattleState.BattleType);
      // Tied in the war, both are ranked as the leaderboard ranks them: equal points by name.
      Assert.Equal("1", Label("lbl_ranking"));
      Assert.Equal("2", Label("lbl_enemy_ranking"));
      ClickWhenEnabled("btn_engage");
      Time.timeScale = 20;
      ClickWhenEnabled("btn_battle");
      Assert.True(EngineHost.RunUntil(() => Active("lbl_battle_won_result") != null && Label("lbl_battle_won_result") != "", 60));
      Time.timeScale = 1;
      Assert.Equal("You won the battle", Label("lbl_battle_won_result"));
      Assert.Null(Active("lbl_round_won_result"));
      Click("btn_home");
      WaitFor(MainMenuShown);
      // Revenged: the mail says so now, and offers no more revenge.
      Assert.Equal(MailType.REVENGE, GameContainer.Player.MailBox.Mails.Single(mail => mail.sender == "Raider").type);
      Click("btn_more_mail");
      WaitFor(() => Active("grp_revenged") != null);
      Assert.Null(Active("btn_revenge"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void OnAPlanetBattlesBringTreasureMinigameAndABaseAssaultWonForItsRewardsUntilTheFuelRunsOut ()
    {
      StartWithRival();
      game.StartAsNewPlayer("Second", game.NewDataPath());
      Quit();
      string dataPath = game.NewDataPath();
      game.StartAsNewPlayer("Tester", dataPath);
      Account account = game.LoggedInAccount();
      // Two Repair power-ups, which the player has at the next login.
      account.Inventory[1] = 2;
      Quit();
      game.Start(dataPath);
      WaitFor(MainMenuShown);
      JoinWarAndLandOnAPlanet();
      Rolls rolls = new Rolls();
      game.Server.Battles.Random = rolls;

      // A treasure: its credits in an information popup, by the ship's level in force while its
      // upgrade to level 2 is under way.
      account.Ships[0].Lvl = 2;
      account.Ships[0].BuildEndTime = long.MaxValue;
      rolls.Value = 5;
      BattleOnThePlanet();
      WaitFor(() => Active("InformationPopupView(Clone)") != null);
      Assert.Equal("You got a treasure CREDITS 150", Label("Message"));
      Assert.Equal(15, GameContainer.Player.SelectedShip.Fuel);
      Click("Btn_Close");

      // The minigame: the client sends its score of 400 for 200 credits.
      rolls.Value = 15;
      BattleOnThePlanet();
      WaitFor(() => Active("InformationPopupView(Clone)") != null);
      Assert.Equal("Minigame reward itemId=0, reward_type=CREDITS, amount=200", Label("Message"));
      Assert.Equal(850, GameContainer.Player.SelectedShip.GoldInStorages);
      Click("Btn_Close");

      // A base assault: an opponent with the credits he would lose, shuffled for another one.
      rolls.Value = 30;
      BattleOnThePlanet();
      WaitFor(() => Active("lbl_enemy_name") != null && Label("lbl_enemy_name") != "");
      Assert.Equal(BattleType.BASE_ASSAULT, GameContainer.BattleState.BattleType);
      string first = Label("lbl_enemy_name");
      Assert.Equal("50", Label("lbl_reward_credits"));
      Assert.Equal("50", Label("lbl_shuffle_cost"));
      ClickWhenEnabled("btn_shuffle");
      WaitFor(() => Label("lbl_enemy_name") != first && Label("lbl_enemy_name") != "");
      Assert.Equal(800, GameContainer.Player.SelectedShip.GoldInStorages);
      Assert.Equal("100", Label("lbl_shuffle_cost"));

      // A power-up for the first slot.
      Click("btn_slot");
      WaitFor(() => Active("ConsumableSlot(Clone)") != null);
      Assert.True(UICamera.Click(Active("ConsumableSlot(Clone)").transform.FindChild("btn_slot").gameObject));
      WaitFor(() => account.Ships[0].ExtraSkillItem1 == 1);

      ClickWhenEnabled("btn_engage");
      Time.timeScale = 20;
      ClickWhenEnabled("btn_battle");
      WaitFor(() => Active("subview_skill_panel") != null);
      // The power-up in the fourth skill slot is used in the player's next turn.
      ClickWhenEnabled("btn_action 4");
      WaitFor(() => account.Inventory[1] == 1);
      // The player's mech strikes first and every roll hits: the battle is won.
      WaitFor(() => Active("lbl_battle_won_result") != null && Label("lbl_battle_won_result") != "");
      Time.timeScale = 1;
      Assert.Equal("You won the battle", Label("lbl_battle_won_result"));
      Assert.Equal("50", Label("lbl_reward_1"));
      Assert.Equal("10", Label("lbl_reward_2"));
      // The accuracy's credits in the third slot; the fourth and fifth, empty, are hidden.
      Assert.Equal("10", Label("lbl_reward_3"));
      Assert.Null(Active("lbl_reward_4"));
      Assert.NotNull(Active("btn_galaxy_map"));

      // Battle again: a treasure spends the last fuel, then the refuel popup takes the request's place.
      rolls.Value = 5;
      Click("btn_continue");
      WaitFor(() => Active("InformationPopupView(Clone)") != null);
      Click("Btn_Close");
      Assert.Equal(0, GameContainer.Player.SelectedShip.Fuel);
      Click("btn_continue");
      WaitFor(() => Active("RefuelPopupView(Clone)") != null);
      Assert.Empty(EngineHost.Exceptions);
    }

    private void JoinWarAndLandOnAPlanet ()
    {
      CloseAllPopups();
      Click("btn_join_war");
      WaitFor(() => Active("JoinedWarPopup(Clone)") != null);
      Click(Active("btn_close") != null ? "btn_close" : "Close");
      Planet planet = GameContainer.Player.GalacticWar.GetPlanetsInConflict().First();
      WaitFor(() => GameObject.Find(MapPath + "Planet_" + planet.PlanetId) != null);
      Assert.True(UICamera.Click(GameObject.Find(MapPath + "Planet_" + planet.PlanetId + "/btn_select_planet")));
      ClickWhenEnabled("btn_planet_action");
      WaitFor(() => GameContainer.Player.SelectedShip.CurrentPlanet == planet);
    }

    // The planet's action, now a battle request, from the planet's info on the galaxy map.
    private static void BattleOnThePlanet ()
    {
      WaitFor(() => GameObject.Find("/UI Root/PopupCamera/LoadingMenu(Clone)") == null && Active("grp_galactic_map") != null && UIElement.GlobalEnabledCounter >= 0);
      Planet planet = GameContainer.Player.SelectedShip.CurrentPlanet;
      if (Active("btn_planet_action") == null)
      {
        Assert.True(UICamera.Click(GameObject.Find(MapPath + "Planet_" + planet.PlanetId + "/btn_select_planet")));
      }
      ClickWhenEnabled("btn_planet_action");
    }

    // The server's draws: every roll gives the value (below the maximum).
    internal class Rolls : System.Random
    {
      internal int Value;

      public override int Next (int maxValue)
      {
        return System.Math.Min(Value, maxValue - 1);
      }

      public override double NextDouble ()
      {
        return 0.99;
      }
    }

    private long StartWithRival ()
    {
      game.StartAsNewPlayer("Rival", game.NewDataPath());
      long rivalOid = GameContainer.Player.PlayerOid;
      Quit();
      game.StartAsNewPlayer("Tester", game.NewDataPath());
      return rivalOid;
    }

    // As a player does: waits until the loading screen has gone and the button is there and
    // enabled (a request's blocker has let go).
    private static void ClickWhenEnabled (string element)
    {
      WaitFor(() => GameObject.Find("/UI Root/PopupCamera/LoadingMenu(Clone)") == null && Commands.Click(element).StartsWith("clicked"));
    }

    // A service as the game's injector holds it.
    private static T Service<T> ()
    {
      MechInjector injector = GameObject.Find("Injector").GetComponent<MechInjector>();
      return (T)typeof(MechInjector).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
        .First(field => field.FieldType == typeof(T)).GetValue(injector);
    }
  }
}

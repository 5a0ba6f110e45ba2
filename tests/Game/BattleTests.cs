using System.Linq;
using System.Reflection;
using Mech.Battle;
using Mech.Battle.Pvp;
using Mech.GameData;
using Mech.Injection;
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
    private readonly GameDriver game;

    public BattleTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void FriendlyBattleIsFoughtTurnByTurnAndEndsInTheMainMenu ()
    {
      long rivalOid = StartWithRival();
      int turns = 0;
      Service<GlobalEventDispatcher>().OnFightTurnStarted += turn => turns = turn;

      Service<LeaderboardService>().FriendlyBattle(rivalOid);
      WaitFor(() => Active("lbl_enemy_name") != null && Label("lbl_enemy_name") == "Rival");
      Assert.Equal(BattleType.FRIENDLY_PVP, GameContainer.BattleState.BattleType);
      // A free battle offers no shuffle and no rewards.
      Assert.Null(Active("btn_shuffle"));
      Assert.Null(Active("lbl_reward_credits"));

      ClickWhenEnabled("btn_engage");
      Assert.Equal("Mech 1", Label("lbl_mech_name"));
      Time.timeScale = 20;
      ClickWhenEnabled("btn_battle");
      WaitFor(() => Active("subview_skill_panel") != null);
      Assert.Equal("160/160", Label("lbl_health_info"));

      // One mech each: the first fight decides the battle, which shows no result screen.
      EngineHost.RunUntil(MainMenuShown, 60);
      Assert.True(MainMenuShown());
      Time.timeScale = 1;
      // Each turn after the first was asked for with CM_MECH_FIGHT_NEXT_TURN.
      Assert.True(turns > 1);
      Assert.Null(GameContainer.BattleState);
      Assert.Empty(EngineHost.Exceptions);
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

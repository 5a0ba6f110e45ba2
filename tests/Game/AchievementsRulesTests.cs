using System.Linq;
using GameServer;
using Mech.StaticData;
using Xunit;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The server stand-in's rule of completing achievements: only when their requirements held
  /// before, once, paid once, and told at the next login to a player who is offline.
  /// </summary>
  public class AchievementsRulesTests
  {
    private const long Now = 1000000;

    private readonly AchievementsHandler achievements;
    private readonly Account account = new Account { PlayerOid = 1, PlayerName = "A" };

    public AchievementsRulesTests ()
    {
      StaticDataLoader staticDataLoader = new StaticDataLoader();
      staticDataLoader.Initialize();
      Mech.StaticData.StaticData staticData = staticDataLoader.DATA;
      achievements = new AchievementsHandler(new Server(), new AccountStore(staticData, 0), new StatePackets(staticData), staticData);
      account.Ships.Add(new ShipState { Oid = 10, Lvl = 1 });
    }

    [Fact]
    public void AnAchievementCompletesOnceWhenItsRequirementsHeldBeforeAndWaitsForTheNextLoginOffline ()
    {
      // Fleet Owner needs a ship of level 2.
      achievements.Met<BuyShipAchievement>(account, Now);
      Assert.Empty(account.Achievements);

      // On a Roll (5 diamonds) first; Unstoppable (10 diamonds) needs it, so it waits for the next streak.
      achievements.Met<WinStreakAchievement>(account, Now);
      Assert.Equal(new[] { 4 }, account.Achievements.Select(a => a.achievementId));
      Assert.Equal(5, account.Diamonds);
      achievements.Met<WinStreakAchievement>(account, Now);
      achievements.Met<WinStreakAchievement>(account, Now);
      Assert.Equal(new[] { 4, 20 }, account.Achievements.Select(a => a.achievementId));
      Assert.Equal(15, account.Diamonds);
      Assert.All(account.Achievements, a => Assert.False(a.hasBeenNotified));
    }
  }
}

using System.Linq;
using GameServer;
using Mech.Battle.Pvp;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.StaticData;
using Xunit;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The server stand-in's rules of a fight: who begins, moving toward the arms' best range, arms
  /// out of range, skills paid with focus, a stun, and the end of the fight.
  /// </summary>
  public class BattleRulesTests
  {
    private const long BattleOid = 77;

    private readonly BattleRequestsHandler battles;
    private readonly AccountStore accounts;
    private readonly Mech.StaticData.StaticData staticData;

    public BattleRulesTests ()
    {
      StaticDataLoader staticDataLoader = new StaticDataLoader();
      staticDataLoader.Initialize();
      staticData = staticDataLoader.DATA;
      accounts = new AccountStore(staticData, 0) { Random = new BattleTests.Rolls { Value = 3 } };
      battles = new BattleRequestsHandler(new Server(), accounts, new StatePackets(staticData), staticDataLoader, new ClientConfigValues("", 0));
    }

    [Fact]
    public void TheFasterMechBeginsMovesTowardItsArmsBestRangeAndAnArmOutOfRangeDoesNoDamage ()
    {
      BattleFighter player = Fighter(legsId: 3001);
      BattleFighter opponent = Fighter(legsId: 3101);
      MechFight fight = Fight(player, opponent, 0);

      SM_MECH_FIGHT_TURN turn = fight.NextTurn(BattleOid);
      // The raptor legs are faster: the opponent begins and closes in by its speed.
      Assert.Equal(opponent.Oid, turn.attackingMechOid);
      Assert.Equal(MechFight.START_DISTANCE - opponent.Speed, turn.newDistance);
      // At long range the blade (left arm) cannot reach, the pistol (right arm) fires its three hits.
      AttackInfo blade = Assert.Single(turn.attackInfo, attack => attack.attackType == AttackType.LEFT);
      Assert.Equal(HitResult.OUT_OF_RANGE, blade.result);
      Assert.Equal(0, blade.dmg);
      Assert.Equal(3, turn.attackInfo.Count(attack => attack.attackType == AttackType.RIGHT));
      Assert.Equal(turn.attackInfo.Sum(attack => attack.dmg), player.Damage);
      Assert.Equal(player.Oid, fight.NextTurn(BattleOid).attackingMechOid);
    }

    [Fact]
    public void ASkillIsCastOnceItsFocusIsThereAndItsStunCostsTheTargetItsNextAttack ()
    {
      // The stun (skill 2) costs 5 focus; 3 come back each turn.
      BattleFighter player = Fighter(legsId: 3101, pilotSkill: 2);
      BattleFighter opponent = Fighter(legsId: 3001);
      MechFight fight = Fight(player, opponent, 3);
      fight.RequestedSkillIndex = 0;

      SM_MECH_FIGHT_TURN first = fight.NextTurn(BattleOid);
      Assert.Equal(-1, first.skillUseInfo.skillId);
      Assert.Equal(3, first.attackerFocus);
      fight.NextTurn(BattleOid);

      SM_MECH_FIGHT_TURN cast = fight.NextTurn(BattleOid);
      Assert.Equal(2, cast.skillUseInfo.skillId);
      Assert.True(cast.skillUseInfo.sucess);
      Assert.Equal(1, cast.attackerFocus);
      EffectResult stun = Assert.Single(cast.skillUseInfo.effects);
      Assert.Equal(EffectType.DURATION, stun.effect);
      Assert.Equal(opponent.Oid, stun.mechOid);
      Assert.Equal(-1, fight.RequestedSkillIndex);

      SM_MECH_FIGHT_TURN stunned = fight.NextTurn(BattleOid);
      Assert.Equal(opponent.Oid, stunned.attackingMechOid);
      Assert.Empty(stunned.attackInfo);
      // The stun ends in the caster's next turn; the opponent attacks again after it.
      Assert.Equal(0, Assert.Single(fight.NextTurn(BattleOid).continousEffects).value);
      Assert.NotEmpty(fight.NextTurn(BattleOid).attackInfo);
    }

    [Fact]
    public void TheFightEndsWithTheMechThatHasNoHitPointsLeftAndItsDamageLastsForTheBattle ()
    {
      BattleFighter player = Fighter(legsId: 3001);
      BattleFighter opponent = Fighter(legsId: 3001);
      opponent.Damage = opponent.MaxHp - 1;
      MechFight fight = Fight(player, opponent, 0);

      // Equal speed: the player begins; his first hit ends it.
      while (!fight.Over)
      {
        fight.NextTurn(BattleOid);
      }
      Assert.Same(player, fight.Winner);
      Assert.False(opponent.Alive);
      Assert.True(player.Alive);
    }

    private MechFight Fight (BattleFighter player, BattleFighter opponent, int focusRegen)
    {
      // Every roll hits and none is critical.
      return new MechFight(player, 10, focusRegen, opponent, 10, focusRegen, new BattleTests.Rolls(), index => player.Skills.ElementAtOrDefault(index), index => { });
    }

    // A new account's mech (blade and pistol arms) on the given legs, with the pilot's first skill.
    private BattleFighter Fighter (int legsId, int pilotSkill = 0)
    {
      Account account = accounts.Create("P" + legsId, 0);
      ShipState ship = account.Ships[0];
      MechState mech = ship.Mechs[0];
      mech.Parts[MechPartsEquipSlot.LEGS].ItemId = legsId;
      mech.Parts[MechPartsEquipSlot.PILOT].ActiveSkillId0 = pilotSkill;
      return battles.Fighter(mech, ship);
    }
  }
}

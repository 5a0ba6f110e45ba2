// Stand-in for the game server: one fight of a battle, the player's mech against the opponent's,
// computed turn by turn from both mechs' parts, stats and skills. The faster mech begins, then
// they take turns. In its turn a mech's lasting skill effects tick, it gains focus, may use a skill
// (the player's choice, the opponent its first affordable pilot skill), moves toward the range
// where its arms do the most damage and fires both arms: a hit lands with the arm's accuracy less
// the target's evasion, is critical with the mech's crit chance, does the arm's damage scaled by
// its efficiency at that range and pushes the target back. The fight ends when a mech has no hit
// points left, or after MAX_TURNS, when the one with the smaller share left loses them.
using System;
using System.Collections.Generic;
using System.Linq;
using Mech.Battle.Pvp;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.StaticData;

namespace GameServer
{
  internal class MechFight
  {
    internal const double START_DISTANCE = 100;
    private const int MAX_TURNS = 60;
    private const double MIN_DISTANCE = 4;
    // Upper bounds of the melee, short and mid ranges; beyond is long range.
    private static readonly double[] RANGE_LIMITS = { 15, 40, 70 };
    private static readonly double[] RANGE_CENTERS = { 8, 28, 55, 85 };
    private const float CRIT_DMG_MUL = 1.5f;
    private const int MIN_HIT_CHANCE = 5;

    private class LastingEffect
    {
      internal ActiveSkillTemplate Skill;
      internal ContinuousEffect Effect;
      internal BattleFighter Caster;
      internal BattleFighter Target;
      internal int TurnsLeft;
    }

    internal readonly BattleFighter Player;
    internal readonly BattleFighter Opponent;
    internal double Distance = START_DISTANCE;
    // The skill the player asked for (0-2 pilot skills, 3-4 power-ups), kept until it is cast.
    internal int RequestedSkillIndex = -1;
    internal BattleFighter Winner;

    private readonly Random random;
    private readonly Func<int, ActiveSkillTemplate> playerSkill;
    private readonly Action<int> playerSkillUsed;
    private readonly Dictionary<BattleFighter, int> focus = new Dictionary<BattleFighter, int>();
    private readonly Dictionary<BattleFighter, int> maxFocus = new Dictionary<BattleFighter, int>();
    private readonly Dictionary<BattleFighter, int> focusRegen = new Dictionary<BattleFighter, int>();
    private readonly List<LastingEffect> lastingEffects = new List<LastingEffect>();
    private bool playerTurn;
    private int turns;

    /// <summary>
    /// playerSkill gives the skill of a requested index (null: none there); playerSkillUsed is
    /// told when the player's skill of that index has been cast.
    /// </summary>
    internal MechFight (BattleFighter player, int playerMaxFocus, int playerFocusRegen, BattleFighter opponent, int opponentMaxFocus,
      int opponentFocusRegen, Random random, Func<int, ActiveSkillTemplate> playerSkill, Action<int> playerSkillUsed)
    {
      Player = player;
      Opponent = opponent;
      this.random = random;
      this.playerSkill = playerSkill;
      this.playerSkillUsed = playerSkillUsed;
      focus[player] = 0;
      focus[opponent] = 0;
      maxFocus[player] = playerMaxFocus;
      maxFocus[opponent] = opponentMaxFocus;
      focusRegen[player] = playerFocusRegen;
      focusRegen[opponent] = opponentFocusRegen;
      playerTurn = player.Speed >= opponent.Speed;
    }

    internal bool Over
    {
      get { return Winner != null; }
    }

    internal SM_MECH_FIGHT_TURN NextTurn (long battleOid)
    {
      BattleFighter attacker = playerTurn ? Player : Opponent;
      BattleFighter target = playerTurn ? Opponent : Player;
      playerTurn = !playerTurn;
      turns++;

      bool stunned = lastingEffects.Any(effect => effect.Target == attacker && effect.Effect is AttackDisableEffect);
      List<EffectResult> continuous = TickLastingEffects(attacker);
      focus[attacker] = Math.Min(maxFocus[attacker], focus[attacker] + focusRegen[attacker]);

      SkillUseInfo skillUse = new SkillUseInfo { skillId = -1, effects = new EffectResult[0] };
      int skillIndex = attacker == Player ? RequestedSkillIndex : Array.FindIndex(attacker.Skills, skill => skill.FocusCost <= focus[attacker]);
      ActiveSkillTemplate skill = attacker == Player ? (skillIndex >= 0 ? playerSkill(skillIndex) : null) : (skillIndex >= 0 ? attacker.Skills[skillIndex] : null);
      if (skill != null && skill.FocusCost <= focus[attacker] && !stunned && Alive)
      {
        focus[attacker] -= skill.FocusCost;
        skillUse = new SkillUseInfo { skillId = skill.SkillId, sucess = true, effects = Cast(skill, attacker, target).ToArray() };
        if (attacker == Player)
        {
          RequestedSkillIndex = -1;
          playerSkillUsed(skillIndex);
        }
      }

      List<AttackInfo> attacks = new List<AttackInfo>();
      double movedDistance = Distance;
      if (!stunned && Alive)
      {
        Distance = movedDistance = Move(attacker);
        Fire(attacker, attacker.Mech.LeftArm, AttackType.LEFT, target, attacks);
        Fire(attacker, attacker.Mech.RightArm, AttackType.RIGHT, target, attacks);
      }

      if (!Player.Alive || !Opponent.Alive)
      {
        Winner = Player.Alive ? Player : Opponent;
      }
      else if (turns >= MAX_TURNS)
      {
        Winner = (float)Player.Damage / Player.MaxHp <= (float)Opponent.Damage / Opponent.MaxHp ? Player : Opponent;
        BattleFighter loser = Winner == Player ? Opponent : Player;
        loser.Damage = loser.MaxHp;
      }

      return new SM_MECH_FIGHT_TURN
      {
        battleOid = battleOid,
        attackingMechOid = attacker.Oid,
        newDistance = movedDistance,
        attackerFocus = focus[attacker],
        targetFocus = focus[target],
        skillUseInfo = skillUse,
        continousEffects = continuous.ToArray(),
        attackerStatsChanges = new StatChangeInfo[0],
        targetStatsChanges = new StatChangeInfo[0],
        attackInfo = attacks.ToArray()
      };
    }

    private bool Alive
    {
      get { return Player.Alive && Opponent.Alive; }
    }

    /// <summary>
    /// The lasting effects the attacker cast tick in its turn: a periodical one does its effects
    /// again; each reports its remaining turns (-1 while it lasts, 0 when it ends).
    /// </summary>
    private List<EffectResult> TickLastingEffects (BattleFighter attacker)
    {
      List<EffectResult> results = new List<EffectResult>();
      foreach (LastingEffect lasting in lastingEffects.Where(effect => effect.Caster == attacker).ToList())
      {
        lasting.TurnsLeft--;
        List<EffectResult> executed = new List<EffectResult>();
        PeriodicalEffect periodical = lasting.Effect as PeriodicalEffect;
        if (periodical != null && Alive)
        {
          executed = Apply(lasting.Skill, periodical.EffectsList, attacker, attacker == Player ? Opponent : Player);
        }
        if (lasting.TurnsLeft <= 0)
        {
          lastingEffects.Remove(lasting);
        }
        results.Add(Result(lasting.Skill, lasting.Target, EffectType.DURATION, lasting.TurnsLeft <= 0 ? 0 : -1, executed));
      }
      return results;
    }

    private List<EffectResult> Cast (ActiveSkillTemplate skill, BattleFighter caster, BattleFighter enemy)
    {
      List<EffectResult> results = new List<EffectResult>();
      foreach (Effects effects in skill.EffectsList)
      {
        results.AddRange(Apply(skill, effects, caster, enemy));
      }
      return results;
    }

    private List<EffectResult> Apply (ActiveSkillTemplate skill, Effects effects, BattleFighter caster, BattleFighter enemy)
    {
      BattleFighter target = effects.Targeting == SkillTargeting.SELF ? caster : enemy;
      List<EffectResult> results = new List<EffectResult>();
      foreach (Effect effect in effects.EffectsList)
      {
        int value;
        switch (effect)
        {
          case DoDmgEffect _:
            value = caster.Mech.MechStats.TotalAttack;
            target.Hurt(value);
            results.Add(Result(skill, target, EffectType.DMG, value));
            break;
          case DoDmgHpPerEffect dmgHpPer:
            value = target.MaxHp * dmgHpPer.HpPer / 100;
            target.Hurt(value);
            results.Add(Result(skill, target, EffectType.DMG, value));
            break;
          case HealHpPerEffect heal:
            value = Math.Min(target.Damage, target.MaxHp * heal.HpPer / 100);
            target.Hurt(-value);
            results.Add(Result(skill, target, EffectType.HEAL, value));
            break;
          case DoFocusDmgEffect focusDmg:
            value = Math.Min(focus[target], focusDmg.FocusDmg);
            focus[target] -= value;
            results.Add(Result(skill, target, EffectType.FOCUS_DMG, value));
            break;
          case KnockBackEffect knockBack:
            Distance = Math.Min(START_DISTANCE, Distance + knockBack.Distance);
            results.Add(Result(skill, target, EffectType.KNOCK_BACK, knockBack.Distance));
            break;
          case ContinuousEffect continuous:
            lastingEffects.Add(new LastingEffect { Skill = skill, Effect = continuous, Caster = caster, Target = target, TurnsLeft = continuous.Duration });
            results.Add(Result(skill, target, EffectType.DURATION, continuous.Duration));
            break;
        }
      }
      return results;
    }

    private static EffectResult Result (ActiveSkillTemplate skill, BattleFighter target, EffectType type, int value, List<EffectResult> executed = null)
    {
      return new EffectResult
      {
        skillId = skill.SkillId,
        mechOid = target.Oid,
        effect = type,
        value = value,
        executedEffects = (executed ?? new List<EffectResult>()).ToArray()
      };
    }

    /// <summary>
    /// Toward the middle of the range where the mech's arms do the most damage, by at most its
    /// speed.
    /// </summary>
    private double Move (BattleFighter mover)
    {
      int bestRange = Enumerable.Range(0, RANGE_CENTERS.Length)
        .OrderByDescending(range => ArmDamage(mover.Mech.LeftArm, range) + ArmDamage(mover.Mech.RightArm, range))
        .ThenBy(range => Math.Abs(RANGE_CENTERS[range] - Distance))
        .First();
      double step = Math.Clamp(RANGE_CENTERS[bestRange] - Distance, -mover.Speed, mover.Speed);
      return Math.Max(MIN_DISTANCE, Distance + step);
    }

    private void Fire (BattleFighter attacker, ArmMechPart arm, AttackType attackType, BattleFighter target, List<AttackInfo> attacks)
    {
      int efficiency = Efficiency(arm.Template, RangeOf(Distance));
      if (efficiency == 0)
      {
        attacks.Add(new AttackInfo { attackType = attackType, result = HitResult.OUT_OF_RANGE, newDistance = Distance });
        return;
      }
      float accuracy = arm.Stats.getStat(StatType.ACCURACY).GetCurrent();
      int hits = arm.Stats.getStat(StatType.HITS_PER_ATTACK).GetCurrentInt();
      for (int i = 0; i < hits && target.Alive; i++)
      {
        int roll = random.Next(100);
        AttackInfo attack = new AttackInfo { attackType = attackType };
        if (roll < Math.Max(MIN_HIT_CHANCE, accuracy - target.Evade))
        {
          bool critical = random.NextDouble() * 100 < attacker.CritChance;
          attack.result = critical ? HitResult.CRITICAL_HIT : HitResult.HIT;
          attack.dmg = (int)Math.Round(arm.Stats.getStat(StatType.DMG_PER_HIT).GetCurrent() * efficiency / 100f * (critical ? CRIT_DMG_MUL : 1f));
          target.Hurt(attack.dmg);
          Distance = Math.Min(START_DISTANCE, Distance + arm.Stats.getStat(StatType.PUSH_BACK_PER_HIT).GetCurrent());
        }
        else
        {
          attack.result = roll < accuracy ? HitResult.EVADE : HitResult.MISS;
        }
        attack.newDistance = Distance;
        attacks.Add(attack);
      }
    }

    private static float ArmDamage (ArmMechPart arm, int range)
    {
      return arm.Stats.GetAttack() * Efficiency(arm.Template, range);
    }

    private static int RangeOf (double distance)
    {
      int range = Array.FindIndex(RANGE_LIMITS, limit => distance <= limit);
      return range < 0 ? RANGE_LIMITS.Length : range;
    }

    private static int Efficiency (ArmMechPartTemplate arm, int range)
    {
      switch (range)
      {
        case 0: return arm.MeleeRangeEfficiencyPer;
        case 1: return arm.ShortRangeEfficiencyPer;
        case 2: return arm.MidRangeEfficiencyPer;
        default: return arm.LongRangeEfficiencyPer;
      }
    }
  }
}

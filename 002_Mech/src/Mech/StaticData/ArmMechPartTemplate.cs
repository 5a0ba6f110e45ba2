/*
 * Arm part data: weapon stats, per-range efficiency values and animation names, with the hit type
 * derived from WeaponType and a skill animation name derived from AttackAnimation.
 */
using Mech.MechGenerator;
using Mech.Model.MechParts;
using UnityEngine;

namespace Mech.StaticData
{
	public class ArmMechPartTemplate : MechPartTemplate
	{
		public WeaponType WeaponType;

		public int DmgPerHit;

		public int AccuracyPer;

		public float SpecialMult;

		public int HitsPerAttack;

		public float PushBackPerHit;

		public string AttackAnimation;

		public int MeleeRangeEfficiencyPer;

		public int ShortRangeEfficiencyPer;

		public int MidRangeEfficiencyPer;

		public int LongRangeEfficiencyPer;

		public override MechPartType MechPartType
		{
			get
			{
				return MechPartType.ARM;
			}
		}

		public HitType HitType
		{
			get
			{
				// Four weapon types map to Shotgun and two to Melee; an unlisted type logs an
				// error and falls back to HandGun.
				switch (WeaponType)
				{
				case WeaponType.SHOTGUN:
				case WeaponType.ROCKET_LAUNCHER:
				case WeaponType.SNIPER:
				case WeaponType.MISSILE_LAUNCHER:
					return HitType.Shotgun;
				case WeaponType.MACHINE_GUN:
					return HitType.MachineGun;
				case WeaponType.BLADE:
				case WeaponType.LANCE:
					return HitType.Melee;
				case WeaponType.PISTOL:
					return HitType.HandGun;
				default:
					Debug.LogError("Weapon type: " + WeaponType + " has no hit type value");
					return HitType.HandGun;
				}
			}
		}

		public string SkillAnimation
		{
			get
			{
				// Drops the last four characters and prefixes Skill_, so Slash_Atk becomes
				// Skill_Slash; a name shorter than four characters makes Substring throw.
				return "Skill_" + AttackAnimation.Substring(0, AttackAnimation.Length - 4);
			}
		}
	}
}

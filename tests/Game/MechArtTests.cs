using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Mech.Battle.Pvp;
using Mech.GameData;
using Mech.Injection;
using Mech.MechGenerator;
using Mech.Model.MechParts;
using Mech.Network;
using Mech.StaticData;
using Mech.Util;
using MilaDex.Toolbox.Util;
using Player;
using Toolbox.Util.Resources;
using UnityEngine;
using Xunit;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The placeholder mech art under Characters/: after the main menu is up, every arm, leg and torso
  /// of the static data builds into a mech (as the hangar and battles build them), and every clip,
  /// effect and bone the mech code looks up is found.
  /// </summary>
  public class MechArtTests : IDisposable
  {
    private const double Timeout = 20;

    private readonly GameServer.Server server = new GameServer.Server();
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "mech-art-tests-" + Guid.NewGuid().ToString("N"));

    public MechArtTests ()
    {
      ResetGame();
      server.Start(0);
    }

    public void Dispose ()
    {
      ResetGame();
      server.Stop();
      if (Directory.Exists(dataPath))
      {
        Directory.Delete(dataPath, true);
      }
    }

    [Fact]
    public void EveryStaticDataPartBuildsIntoAMechWhoseClipsAndEffectsAreFound ()
    {
      StartupScene.Build("127.0.0.1", server.Port, dataPath);
      Assert.True(EngineHost.RunUntil(() => Commands.Find("btn_new_account", 1) != null, Timeout));
      Commands.Click("btn_new_account");
      Commands.Type("input_player_name", "Artist");
      Commands.Click("btn_create");
      Assert.True(EngineHost.RunUntil(() => GameObject.Find("/UI Root/Camera/MainMenuUI2D(Clone)") != null, Timeout));
      Assert.Empty(EngineHost.Exceptions);

      MechInjector injector = UnityEngine.Object.FindObjectOfType<MechInjector>();
      Mech3DFactory factory = (Mech3DFactory)Field(injector, "mech3DFactory");
      StaticData.StaticData data = ((StaticDataLoader)Field(factory, "staticDataLoader")).DATA;
      List<MechPartTemplate> parts = data.MechPartsData.ItemList.Values.ToList();
      List<ArmMechPartTemplate> arms = parts.OfType<ArmMechPartTemplate>().ToList();
      List<LegsMechPartTemplate> legs = parts.OfType<LegsMechPartTemplate>().ToList();
      List<TorsoMechPartTemplate> torsos = parts.OfType<TorsoMechPartTemplate>().ToList();
      List<ActiveSkillTemplate> skills = data.ActiveSkillData.SkillList.Values.ToList();
      Assert.NotEmpty(arms);
      Assert.NotEmpty(legs);
      Assert.NotEmpty(torsos);

      // Every leg type with every arm on each side and every torso.
      foreach (LegsMechPartTemplate leg in legs)
      {
        for (int i = 0; i < arms.Count; i++)
        {
          ArmMechPartTemplate left = arms[i];
          ArmMechPartTemplate right = arms[(i + 1) % arms.Count];
          TorsoMechPartTemplate torso = torsos[i % torsos.Count];
          Mech3D mech3D = null;
          factory.CreateMech3D(left.ItemId, MechPart.DEFAULT_ITEM_COLOR, right.ItemId, MechPart.DEFAULT_ITEM_COLOR,
            leg.ItemId, MechPart.DEFAULT_ITEM_COLOR, torso.ItemId, MechPart.DEFAULT_ITEM_COLOR, m => mech3D = m);
          Assert.True(EngineHost.RunUntil(() => mech3D != null, Timeout), leg.Name + " " + left.Name + " " + right.Name);
          CheckMech(mech3D, skills);
          mech3D.Destroy();
        }
      }

      // The hangar's empty mech, then its parts swapped for static data parts one by one.
      Mech3D empty = null;
      factory.CreateEmptyMech3D(m => empty = m);
      Assert.True(EngineHost.RunUntil(() => empty != null, Timeout));
      CheckMech(empty, skills);
      foreach (KeyValuePair<MechPartsEquipSlot, MechPartTemplate> swap in new Dictionary<MechPartsEquipSlot, MechPartTemplate>
      {
        { MechPartsEquipSlot.LEGS, legs.Last() }, { MechPartsEquipSlot.LEFT_ARM, arms.First() },
        { MechPartsEquipSlot.RIGHT_ARM, arms.Last() }, { MechPartsEquipSlot.TORSO, torsos.Last() }
      })
      {
        LoadingStatus status = empty.UpdateMechPart(swap.Value, MechPart.DEFAULT_ITEM_COLOR, swap.Key);
        Assert.True(EngineHost.RunUntil(() => status.IsDone, Timeout));
        CheckMech(empty, skills);
      }
      // The hangar's colour change reaches the part's renderer.
      Color32 color = new Color32(10, 20, 30, 255);
      empty.SetColor(MechPartsEquipSlot.TORSO, color);
      Assert.Equal((Color)color, empty.MechParts[MechPartsEquipSlot.TORSO].GameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].color);
      Assert.Empty(EngineHost.Exceptions);
    }

    private static void CheckMech (Mech3D mech3D, List<ActiveSkillTemplate> skills)
    {
      Mech3DController controller = mech3D.Controller;
      Assert.Equal(4, mech3D.MechParts.Count);
      Assert.NotEmpty(mech3D.BaseMechObject.GetComponentsInChildren<Animation>(true));
      // The blob shadow and the effects hang under the torso's pelvis bone.
      Transform pelvis = mech3D.MechParts[MechPartsEquipSlot.TORSO].GameObject.transform.Find("Mech_Bone_Master/Bone_Mech_Pelvis");
      Assert.NotNull(pelvis);
      Assert.Equal(pelvis, mech3D.EffectsObject.transform.parent);

      controller.PlayIdle();
      controller.PlayIntroAnimation();
      controller.PlayEvadeAnimation();
      controller.PlayDefeatAnimation();
      mech3D.LaunchAnimation(Mech3DController.HANGAR_IDLE_ANIMATION_NAME, 0);
      foreach (HitType hit in Enum.GetValues(typeof(HitType)))
      {
        controller.PlayGetHitAnimation(hit);
      }
      foreach (AttackType attack in Enum.GetValues(typeof(AttackType)))
      {
        controller.PlayAttackAnimation(attack);
      }
      controller.PlaySkillAnimation(skills.First());
      foreach (ActiveSkillTemplate skill in skills)
      {
        if (skill.VisualEffect != VisualEffect.NONE)
        {
          controller.SetSkillEffectActive(skill.VisualEffect, true);
          controller.SetSkillEffectActive(skill.VisualEffect, false);
        }
        controller.PlaySkillAttackAnimation(skill.AnimationEffect);
        controller.DestroySkillAttackAnimation();
      }
    }

    private static object Field (object target, string name)
    {
      return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    // A new process: the engine is reset, and so are the game's statics, which the engine does not hold.
    private static void ResetGame ()
    {
      EngineHost.Reset();
      foreach (Type type in new[] { typeof(GameContainer), typeof(RalroVex), typeof(UIElement), typeof(ServerShutdownState), typeof(DateUtil), typeof(CacheUtil) })
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
          if (field.IsLiteral)
          {
            continue;
          }
          if (!field.IsInitOnly)
          {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            continue;
          }
          object kept = field.GetValue(null);
          object fresh = Activator.CreateInstance(field.FieldType, true);
          for (Type t = field.FieldType; t != null && t != typeof(object); t = t.BaseType)
          {
            foreach (FieldInfo member in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
              member.SetValue(kept, member.GetValue(fresh));
            }
          }
        }
      }
    }
  }
}

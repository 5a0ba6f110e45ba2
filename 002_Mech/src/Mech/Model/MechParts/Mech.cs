/*
 * A mech assembled from five part slots (pilot, torso, two arms, legs) together with its stats,
 * effects and a 3D model that loads asynchronously. MechFactory fills the slots, assigns
 * Mech3DLoadingStatus and sets Mech3D once the model arrives. The OnMech3DLoaded event hides the
 * load timing: a subscriber added after loading finished runs at once, and one added earlier is
 * queued until the Mech3D setter receives a model. Rarity, performance and item lookup read every
 * slot, so they need all five parts equipped.
 */
using System;
using System.Collections.Generic;
using Mech.Battle;
using Mech.Config;
using Mech.Stats;
using Mech.Stats.Container;
using Toolbox.Util.Resources;
using UnityEngine;
using Mech.GameData;
using Mech.Stats.Modifiers;

namespace Mech.Model.MechParts
{
    public class Mech
    {
        public string Name = string.Empty;

        public int Slot;
        public TorsoMechPart Torso;
        public ArmMechPart RightArm;
        public ArmMechPart LeftArm;
        public Pilot Pilot;
        public LegsMechPart Legs;

        public MechStats MechStats;

        private MechGenerator.Mech3D mech3D;
        private Action onMech3DLoaded;

        public LoadingStatus Mech3DLoadingStatus;

        public readonly MechEffects MechEffects;

        public Mech(int slot, string mechName)
        {
            this.Slot = slot;
            this.Name = mechName;
            MechEffects = new MechEffects(this);
        }

        public event Action OnMech3DLoaded
        {
            add
            {
                // Reads Mech3DLoadingStatus, so it must be assigned, as MechFactory.Attach3DMech
                // does, before anyone subscribes. A handler added when loading is done runs
                // immediately and is not stored.
                if (Mech3DLoadingStatus.IsDone) value();
                else onMech3DLoaded += value;
         }
            remove { onMech3DLoaded -= value; }
        }

        public MechGenerator.Mech3D Mech3D
        {
            get { return mech3D; }
            set
            {
                mech3D = value;
                // Queued handlers stay attached after firing, so assigning another non-null model
                // invokes them again.
                if (value != null && onMech3DLoaded != null)
                {
                    onMech3DLoaded();
                }
            }
        }

        public float CalculateAverageRarity()
        {
            // The 5f divisor forces float division: rarities 1, 2, 2, 3 and 4 give 12 / 5 = 2.4.
            return ((int) Torso.Template.Rarity +
                    (int) RightArm.Template.Rarity +
                    (int) LeftArm.Template.Rarity +
                    (int) Pilot.Template.Rarity +
                    (int) Legs.Template.Rarity) / 5f;
        }

        public float MechPerformance
        {
            get
            {
                // Covers only the four mechanical parts; the pilot does not contribute.
                float eff = 0f;
                eff += CalculatePerformance(Torso);
                eff += CalculatePerformance(LeftArm);
                eff += CalculatePerformance(RightArm);
                eff += CalculatePerformance(Legs);
                return eff;
            }
        }

        private float CalculatePerformance(MechPart item)
        {
            // Each part weighs its PowerReq by a configured enhancement factor plus level/50, the
            // 50f keeping it a float. PowerReq 10, factor 1.0 and level 25 give 10 × 1.5 = 15.
            return item.PowerReq*(GameContainer.ClientConfig.Get<float>(ClientConfigKey.EFF_RATING_ENCH_MOD) + item.Level/50f);
        }

        public MechPart GetItem(long itemOid)
        {
            // Checks the slots in a fixed order and returns null when no equipped part has this
            // id.
            if (Pilot.UniqueId == itemOid)
            {
                return Pilot;
            }
            else if (Torso.UniqueId == itemOid)
            {
                return Torso;
            }
            else if (LeftArm.UniqueId == itemOid)
            {
                return LeftArm;
            }
            else if (RightArm.UniqueId == itemOid)
            {
                return RightArm;
            }
            else if (Legs.UniqueId == itemOid)
            {
                return Legs;
            }
            return null;
        }

        public IEnumerable<MechPart> GetEquippedItems()
        {
            // A set, so a part object in two slots appears once; enumeration order is not
            // guaranteed.
            HashSet<MechPart> equippedItems = new HashSet<MechPart>();
            equippedItems.Add(Pilot);
            equippedItems.Add(Torso);
            equippedItems.Add(LeftArm);
            equippedItems.Add(RightArm);
            equippedItems.Add(Legs);
            return equippedItems;
        }
    }
}

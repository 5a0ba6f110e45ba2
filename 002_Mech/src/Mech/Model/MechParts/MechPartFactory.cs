/*
 * Builds mech part objects from static templates, from either a server packet or a MechPartInfo.
 * Both CreateItem overloads look up the template by item id and call MakeItem. MakeItem picks the
 * concrete part class from the template's runtime type, sets color and skills, and fills Stats and
 * MaxStats. MaxStats comes from an emulated copy at max level made by CreateEmulatedItem.
 * UpdateEnhanceLevel and UpdateEnhanceInfo map a level or a point total onto the cumulative
 * feed-point table.
 */
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.Stats;
using Mech.Stats.Calculator;
using Mech.Util;
using Toolbox.DependencyInjection;
using UnityEngine;

namespace Mech.Model.MechParts
{
    public class MechPartFactory
    {
        /// <summary>
        /// Every template, skill and feed-point lookup in this class reads its DATA tables.
        /// </summary>
        [Inject]
        private StaticDataLoader staticDataLoader;

        public MechPartFactory()
        {
        }

        public MechPart CreateItem(MechPartInfoPacket itemInfoPacket)
        {
            MechPartTemplate itemTemplate = staticDataLoader.DATA.MechPartsData.ItemList[itemInfoPacket.itemId];
            return MakeItem(itemInfoPacket.itemOid, itemInfoPacket.maxLvl, itemInfoPacket.enhanceInfo, itemTemplate, itemInfoPacket.colorRGB.ToColor32(), itemInfoPacket.passiveSkillId, itemInfoPacket.activeSkillId0, itemInfoPacket.activeSkillId1, itemInfoPacket.activeSkillId2);
        }

        /// <summary>
        /// Builds the part with no server id (-1), the template's max level and a fresh enhancement
        /// record. Passive id 0 and the single active id 0 are both skipped by MakeItem. The level
        /// from itemInfo is applied afterwards, unless MakeItem returned null.
        /// </summary>
        public MechPart CreateItem(MechPartInfo itemInfo)
        {
            MechPartTemplate itemTemplate = staticDataLoader.DATA.MechPartsData.ItemList[itemInfo.ItemId];
            MechPart itemImpl = MakeItem(-1, itemTemplate.MaxLevel, new MechPartEnhancementInfo(), itemTemplate, itemInfo.ColorRgb.ToColor32(), 0, 0);
            if (itemImpl != null)
            {
                UpdateEnhanceLevel(itemImpl, itemInfo.ItemLvl);
            }
            return itemImpl;
        }

        /// <summary>
        /// Takes the threshold at index lvl - 1 as the point total, so lvl must be at least 1 and
        /// within the table, then recomputes every enhancement field from it.
        /// </summary>
        public void UpdateEnhanceLevel(MechPart item, int lvl)
        {
            int points = staticDataLoader.DATA.ItemEnhancementData.FeedPointsForLevels[lvl - 1];
            UpdateEnhanceInfo(item.EnhanceInfo, points, item.MaxLevel);
        }

        /// <summary>
        /// Keeps the last level, up to maxLvl, whose threshold is not above points. With thresholds
        /// 0, 100, 250 and points 100: i=1 gives level 1, i=2 gives level 2 with current 100, and
        /// i=3 sees 250 &gt; 100 and stops, so next is 250.
        /// </summary>
        public void UpdateEnhanceInfo(MechPartEnhancementInfo enhanceInfo, int points, int maxLvl)
        {
            int level = 1;
            int currentLevelPoints = 0;
            int nextLevel = 0;
            for (int i = 1; i <= maxLvl; i++)
            {
                nextLevel = staticDataLoader.DATA.ItemEnhancementData.FeedPointsForLevels[i - 1];
                if (nextLevel > points)
                {
                    break;
                }
                currentLevelPoints = nextLevel;
                level = i;
            }
            enhanceInfo.enhanceLevel = level;
            enhanceInfo.feederPointsForCurrentLevel = currentLevelPoints;
            // If the loop ends without a break, this equals the current threshold. If maxLvl is
            // below 1, the loop never runs and this stays 0.
            enhanceInfo.feederPointsForNextLevel = nextLevel;
            enhanceInfo.feederPointsTotal = points;
        }

        /// <summary>
        /// Only pilots get active skills, and ids of 0 or less are skipped. A template of any other
        /// unhandled type logs an error and yields null.
        /// </summary>
        private MechPart MakeItem(long itemOid, int maxLvl, MechPartEnhancementInfo enhanceInfo, MechPartTemplate itemTemplate, Color32 color, int passiveSkillId, params int[] activeSkillIds)
        {
            MechPart itemImpl;

            if (itemTemplate is PilotTemplate)
            {
                var activeSkills = new System.Collections.Generic.List<ActiveSkillTemplate>();
                for (var i = 0; i < activeSkillIds.Length; ++i)
                {
                    var id = activeSkillIds[i];

                    if (id <= 0) continue;

                    var activeSkillTemplate = staticDataLoader.DATA.ActiveSkillData.SkillList[id];
                    activeSkills.Add(activeSkillTemplate);
                }
                itemImpl = new Pilot((PilotTemplate)itemTemplate, maxLvl, itemOid, enhanceInfo, activeSkills.ToArray());
            }
            else if (itemTemplate is ArmMechPartTemplate)
            {
                itemImpl = new ArmMechPart((ArmMechPartTemplate)itemTemplate, maxLvl, itemOid, enhanceInfo);
            }
            else if (itemTemplate is TorsoMechPartTemplate)
            {
                itemImpl = new TorsoMechPart((TorsoMechPartTemplate)itemTemplate, maxLvl, itemOid, enhanceInfo);
            }
            else if (itemTemplate is LegsMechPartTemplate)
            {
                itemImpl = new LegsMechPart((LegsMechPartTemplate)itemTemplate, maxLvl, itemOid, enhanceInfo);
            }
            else
            {
                Debug.LogError("Received unhandled MechPartImpl type from of ItemId: " + itemTemplate.ItemId);
                return null;
            }

            PassiveSkillTemplate passiveSkillTemplate = null;

            itemImpl.Color = color;

            if (passiveSkillId > 0)
            {
                passiveSkillTemplate = staticDataLoader.DATA.PassiveSkillData.SkillList[passiveSkillId];
            }
            itemImpl.PassiveSkillTemplate = passiveSkillTemplate;

            ItemStatsCalculator stats = new ItemStatsCalculator(itemImpl);
            // Max stats come from an emulated copy of this part at its MaxLevel, not from the real
            // part.
            ItemStatsCalculator maxStats = CreateEmulatedItem(itemImpl, itemImpl.MaxLevel).MaxStats;
            InitalizeStats(itemImpl, stats, maxStats);
            return itemImpl;
        }

        /// <summary>
        /// At max level, one calculator serves as both Stats and MaxStats. Otherwise a single
        /// recursive call at MaxLevel supplies MaxStats, and that call stops because it hits the
        /// equal case.
        /// </summary>
        public EmulatedLeveledMechPart CreateEmulatedItem(MechPart item, int itemLevel)
        {
            var emulatedItem = new EmulatedLeveledMechPart(item, itemLevel);
            var itemStats = new ItemStatsCalculator(emulatedItem);

            var itemMaxLevelMechPart = (itemLevel == item.MaxLevel) ? itemStats : new ItemStatsCalculator(CreateEmulatedItem(item, item.MaxLevel));
            InitalizeStats(emulatedItem, itemStats, itemMaxLevelMechPart);
            return emulatedItem;
        }

        /// <summary>
        /// Init runs on both calculators before they are assigned. When both arguments are the same
        /// calculator, it is initialized twice.
        /// </summary>
        private void InitalizeStats(ItemStatsOwner itemStatsOwner, ItemStatsCalculator stats, ItemStatsCalculator maxStats)
        {
            stats.Init();
            maxStats.Init();
            itemStatsOwner.Stats = stats;
            itemStatsOwner.MaxStats = maxStats;
        }
    }
}

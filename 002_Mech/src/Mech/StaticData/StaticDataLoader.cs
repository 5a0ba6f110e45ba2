/*
 * Loads one XML text asset from Unity Resources, turns it into a StaticData object tree of game
 * templates, and then hands that object to an optional callback. Initialize reads the asset into a
 * single XMLInStream and calls parseStaticData. That method checks each top-level section by
 * element name and either fills the matching object already held in DATA or sets that field to
 * null. Each section parser walks repeated child elements with List and builds one template per
 * element, mostly stored under a key read from the element itself. Template parsers form chains
 * that mirror the template types: a derived parser first calls its base parser on the same
 * element, then reads its own attributes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using Mech.StaticData;

namespace Mech.StaticData
{
	/// <summary>
	/// The constructor only stores the callback; all reading and parsing happens in Initialize, so
	/// DATA holds only the empty StaticData created at construction until Initialize has run.
	/// </summary>
	public class StaticDataLoader : InitializeDependency
	{
		/// <summary>
		/// Optional listener that may be null. When set, it is invoked at the end of Initialize
		/// with the same DATA instance that was just filled.
		/// </summary>
		private readonly Action<StaticData> StaticDataLoadCallback;

		/// <summary>
		/// Filled in place by Initialize rather than replaced, so a reference taken before loading
		/// sees the parsed data afterwards. Sections absent from the XML leave their field in this
		/// object null.
		/// </summary>
		public StaticData DATA = new StaticData();

		/// <summary>
		/// The callback defaults to null, so the loader can be created without a listener; callers
		/// then read DATA directly after Initialize.
		/// </summary>
		public StaticDataLoader(Action<StaticData> callback = null)
		{
			StaticDataLoadCallback = callback;
		}

		public void Initialize()
		{
			// The path is relative to a Resources folder and has no file extension, as
			// Resources.Load expects. If no asset exists there or it is not a TextAsset, sd is
			// null and reading sd.text throws before any parsing starts.
			var sd = Resources.Load("static_data/static_data") as TextAsset;
			// The whole file text goes into this one stream object, and every parse call below
			// reads from it.
			var inStream = new XMLInStream(sd.text);
			// Parsing finishes before the callback runs, so the listener never sees a half-filled
			// object. An exception thrown while parsing, for example from Enum.Parse, leaves
			// Initialize before the callback is reached.
			parseStaticData(inStream, DATA);
			if (StaticDataLoadCallback != null)
			{
				StaticDataLoadCallback(DATA);
			}
		}

		/// <summary>
		/// Walks the top-level sections in a fixed order. For each section, the Has check decides
		/// between parsing into the existing sub-object and nulling the field, so code reading
		/// StaticData must expect null for any section the XML omits. Every Start here is paired
		/// with an End before the next Has check, so each section is read from inside its own
		/// element.
		/// </summary>
		private void parseStaticData(XMLInStream stream, StaticData data)
		{
			if (stream.Has("shipData"))
			{
				stream.Start("shipData");
				// The parser receives the object already held in data.ShipData and adds entries to
				// it; no new ShipData is created here.
				parseShipData(stream, data.ShipData);
				stream.End();
			}
			else
			{
				// Nulling the field instead of leaving an empty object lets consumers tell an
				// absent section (null) from a present section with zero entries (an empty
				// object).
				data.ShipData = null;
			}
			if (stream.Has("goldStorageData"))
			{
				stream.Start("goldStorageData");
				parseGoldStorageData(stream, data.GoldStorageData);
				stream.End();
			}
			else
			{
				data.GoldStorageData = null;
			}
			if (stream.Has("goldCollectorsData"))
			{
				stream.Start("goldCollectorsData");
				parseGoldCollectorsData(stream, data.GoldCollectorsData);
				stream.End();
			}
			else
			{
				data.GoldCollectorsData = null;
			}
			if (stream.Has("researchCentersData"))
			{
				stream.Start("researchCentersData");
				parseResearchCenterData(stream, data.ResearchCentersData);
				stream.End();
			}
			else
			{
				data.ResearchCentersData = null;
			}
			if (stream.Has("fuelGeneratorData"))
			{
				stream.Start("fuelGeneratorData");
				parseFuelGeneratorData(stream, data.FuelGeneratorData);
				stream.End();
			}
			else
			{
				data.FuelGeneratorData = null;
			}
			if (stream.Has("warehouseData"))
			{
				stream.Start("warehouseData");
				parseWarehouseData(stream, data.WarehouseData);
				stream.End();
			}
			else
			{
				data.WarehouseData = null;
			}
			if (stream.Has("crewQuarterData"))
			{
				stream.Start("crewQuarterData");
				parseCrewQuarterData(stream, data.CrewQuarterData);
				stream.End();
			}
			else
			{
				data.CrewQuarterData = null;
			}
			if (stream.Has("hangarData"))
			{
				stream.Start("hangarData");
				parseHangarData(stream, data.HangarData);
				stream.End();
			}
			else
			{
				data.HangarData = null;
			}
			if (stream.Has("tutorialFreeInstantBuildData"))
			{
				stream.Start("tutorialFreeInstantBuildData");
				parseTutorialFreeInstantBuildData(stream, data.TutorialFreeInstantBuildData);
				stream.End();
			}
			else
			{
				data.TutorialFreeInstantBuildData = null;
			}
			if (stream.Has("activeSkillData"))
			{
				stream.Start("activeSkillData");
				parseActiveSkillData(stream, data.ActiveSkillData);
				stream.End();
			}
			else
			{
				data.ActiveSkillData = null;
			}
			if (stream.Has("passiveSkillData"))
			{
				stream.Start("passiveSkillData");
				parsePassiveSkillData(stream, data.PassiveSkillData);
				stream.End();
			}
			else
			{
				data.PassiveSkillData = null;
			}
			if (stream.Has("itemsData"))
			{
				stream.Start("itemsData");
				parseItemsData(stream, data.ItemsData);
				stream.End();
			}
			else
			{
				data.ItemsData = null;
			}
			if (stream.Has("mechPartsData"))
			{
				stream.Start("mechPartsData");
				parseMechPartsData(stream, data.MechPartsData);
				stream.End();
			}
			else
			{
				data.MechPartsData = null;
			}
			if (stream.Has("gachaData"))
			{
				stream.Start("gachaData");
				parseGachaData(stream, data.GachaData);
				stream.End();
			}
			else
			{
				data.GachaData = null;
			}
			// Unlike the other sections, this one has a fixed inner layout rather than a single
			// repeated element; parseItemEnhancementData shows the child elements it opens.
			if (stream.Has("itemEnhancementData"))
			{
				stream.Start("itemEnhancementData");
				parseItemEnhancementData(stream, data.ItemEnhancementData);
				stream.End();
			}
			else
			{
				data.ItemEnhancementData = null;
			}
			if (stream.Has("technologyData"))
			{
				stream.Start("technologyData");
				parseTechnologyData(stream, data.TechnologyData);
				stream.End();
			}
			else
			{
				data.TechnologyData = null;
			}
			if (stream.Has("npcMechData"))
			{
				stream.Start("npcMechData");
				parseNpcMechData(stream, data.NpcMechData);
				stream.End();
			}
			else
			{
				data.NpcMechData = null;
			}
			if (stream.Has("commonAnimations"))
			{
				stream.Start("commonAnimations");
				parseCommonAnimations(stream, data.CommonAnimations);
				stream.End();
			}
			else
			{
				data.CommonAnimations = null;
			}
			if (stream.Has("planetData"))
			{
				stream.Start("planetData");
				parsePlanetData(stream, data.PlanetData);
				stream.End();
			}
			else
			{
				data.PlanetData = null;
			}
			if (stream.Has("achievementData"))
			{
				stream.Start("achievementData");
				parseAchievementData(stream, data.AchievementData);
				stream.End();
			}
			else
			{
				data.AchievementData = null;
			}
			if (stream.Has("vendorData"))
			{
				stream.Start("vendorData");
				parseVendorData(stream, data.VendorData);
				stream.End();
			}
			else
			{
				data.VendorData = null;
			}
			if (stream.Has("dailyRewardData"))
			{
				stream.Start("dailyRewardData");
				parseDailyRewardData(stream, data.DailyRewardData);
				stream.End();
			}
			else
			{
				data.DailyRewardData = null;
			}
		}

		/// <summary>
		/// Each ship element becomes one ShipTemplate keyed by its lvl attribute. The template is
		/// parsed before it is stored because the key is one of its parsed fields. A later ship
		/// with the same lvl is written over the earlier one in ShipList.
		/// </summary>
		private void parseShipData(XMLInStream stream, ShipData data)
		{
			stream.List("ship", delegate(XMLInStream inStream)
			{
				var template = new ShipTemplate();
				parseShipTemplate(inStream, template);
				data.ShipList[template.Lvl] = template;
			});
		}

		/// <summary>
		/// Follows the ship pattern: parseGoldStorageTemplate fills the shared building and
		/// facility fields, and the Lvl it reads selects the slot. The other facility sections
		/// below work the same way with their own template types.
		/// </summary>
		private void parseGoldStorageData(XMLInStream stream, GoldStorageData data)
		{
			stream.List("goldStorage", delegate(XMLInStream inStream)
			{
				var template = new GoldStorageTemplate();
				parseGoldStorageTemplate(inStream, template);
				data.GoldStorageList[template.Lvl] = template;
			});
		}

		private void parseGoldCollectorsData(XMLInStream stream, GoldCollectorsData data)
		{
			stream.List("goldCollector", delegate(XMLInStream inStream)
			{
				var template = new GoldCollectorTemplate();
				parseGoldCollectorTemplate(inStream, template);
				data.GoldCollectorList[template.Lvl] = template;
			});
		}

		private void parseResearchCenterData(XMLInStream stream, ResearchCenterData data)
		{
			stream.List("researchCenter", delegate(XMLInStream inStream)
			{
				var template = new ResearchCenterTemplate();
				parseResearchCenterTemplate(inStream, template);
				data.ResearchCenterList[template.Lvl] = template;
			});
		}

		private void parseFuelGeneratorData(XMLInStream stream, FuelGeneratorData data)
		{
			stream.List("fuelGenerator", delegate(XMLInStream inStream)
			{
				var template = new FuelGeneratorTemplate();
				parseFuelGeneratorTemplate(inStream, template);
				data.FuelGeneratorList[template.Lvl] = template;
			});
		}

		private void parseWarehouseData(XMLInStream stream, WarehouseData data)
		{
			stream.List("warehouse", delegate(XMLInStream inStream)
			{
				var template = new WarehouseTemplate();
				parseWarehouseTemplate(inStream, template);
				data.WarehouseList[template.Lvl] = template;
			});
		}

		private void parseCrewQuarterData(XMLInStream stream, CrewQuarterData data)
		{
			stream.List("crewQuarter", delegate(XMLInStream inStream)
			{
				var template = new CrewQuarterTemplate();
				parseCrewQuarterTemplate(inStream, template);
				data.CrewQuarterList[template.Lvl] = template;
			});
		}

		private void parseHangarData(XMLInStream stream, HangarData data)
		{
			stream.List("hangar", delegate(XMLInStream inStream)
			{
				var template = new HangarTemplate();
				parseHangarTemplate(inStream, template);
				data.HangarList[template.Lvl] = template;
			});
		}

		/// <summary>
		/// Unlike the level-keyed sections, entries are appended to a list, so duplicates are kept
		/// and the list follows the order in which List visits the freeInstantBuild elements. The
		/// entry can be added before its fields are read because nothing about the list depends on
		/// them.
		/// </summary>
		private void parseTutorialFreeInstantBuildData(XMLInStream stream, TutorialFreeInstantBuildData data)
		{
			stream.List("freeInstantBuild", delegate(XMLInStream inStream)
			{
				var template = new FreeInstantBuildEntry();
				data.Entries.Add(template);
				parseFreeInstantBuildEntry(inStream, template);
			});
		}

		/// <summary>
		/// Keyed by SkillId only. Two skill elements with the same id but different lvl values
		/// share one slot: with id 7 at lvl 1 followed by id 7 at lvl 2, only the lvl 2 template
		/// remains.
		/// </summary>
		private void parseActiveSkillData(XMLInStream stream, ActiveSkillData data)
		{
			stream.List("skill", delegate(XMLInStream inStream)
			{
				var template = new ActiveSkillTemplate();
				parseActiveSkillTemplate(inStream, template);
				data.SkillList[template.SkillId] = template;
			});
		}

		/// <summary>
		/// Uses the same element name as the active section, but the two sections are separate
		/// parents and fill separate SkillList objects, so an active skill and a passive skill can
		/// share an id.
		/// </summary>
		private void parsePassiveSkillData(XMLInStream stream, PassiveSkillData data)
		{
			stream.List("skill", delegate(XMLInStream inStream)
			{
				var template = new PassiveSkillTemplate();
				parsePassiveSkillTemplate(inStream, template);
				data.SkillList[template.SkillId] = template;
			});
		}

		/// <summary>
		/// Only consumable elements are read in this section. Each is keyed by the id attribute
		/// read in parseItemTemplate.
		/// </summary>
		private void parseItemsData(XMLInStream stream, ItemsData data)
		{
			stream.List("consumable", delegate(XMLInStream inStream)
			{
				var template = new ConsumableItemTemplate();
				parseConsumableItemTemplate(inStream, template);
				data.ItemList[template.ItemId] = template;
			});
		}

		/// <summary>
		/// Four part kinds share one ItemList keyed by ItemId. The lists are read in the order
		/// pilot, arm, legs, torso, so when two kinds reuse an id the later kind wins: a pilot and
		/// a torso both with id 12 leave only the torso template under key 12.
		/// </summary>
		private void parseMechPartsData(XMLInStream stream, MechPartsData data)
		{
			stream.List("pilot", delegate(XMLInStream inStream)
			{
				var template = new PilotTemplate();
				parsePilotTemplate(inStream, template);
				data.ItemList[template.ItemId] = template;
			});
			stream.List("arm", delegate(XMLInStream inStream)
			{
				var template = new ArmMechPartTemplate();
				parseArmMechPartTemplate(inStream, template);
				data.ItemList[template.ItemId] = template;
			});
			stream.List("legs", delegate(XMLInStream inStream)
			{
				var template = new LegsMechPartTemplate();
				parseLegsMechPartTemplate(inStream, template);
				data.ItemList[template.ItemId] = template;
			});
			stream.List("torso", delegate(XMLInStream inStream)
			{
				var template = new TorsoMechPartTemplate();
				parseTorsoMechPartTemplate(inStream, template);
				data.ItemList[template.ItemId] = template;
			});
		}

		/// <summary>
		/// Builds the top of a nested lookup: GachaType, then TutorialKey, then tutorial step, then
		/// GachaItemType, then Rarity, ending in a list of GachaItem entries. At each level, the
		/// key is parsed from the element before the element is stored.
		/// </summary>
		private void parseGachaData(XMLInStream stream, GachaData data)
		{
			stream.List("gachaDataForType", delegate(XMLInStream inStream)
			{
				var template = new GachaDataForType();
				parseGachaDataForType(inStream, template);
				data.GachaDataForType[template.GachaType] = template;
			});
		}

		/// <summary>
		/// This section has a fixed shape: an attribute on the section element, then an
		/// enhancementLevels child and a feederStrengths child. No Has check guards these two Start
		/// calls, unlike the optional sections elsewhere.
		/// </summary>
		private void parseItemEnhancementData(XMLInStream stream, ItemEnhancementData data)
		{
			stream.Attribute("feedPointsModFromSacrificedItems", ref data.FeedPointsModFromSacrificedItems);
			stream.Start("enhancementLevels");
			// Values are gathered into a temporary list and then copied into an array, so
			// FeedPointsForLevels is replaced on each load and its length equals the number of
			// feedPoints elements. For contents 10, 25 and 60, the array is {10, 25, 60} and index
			// 0 holds 10.
			var feedPointsList = new List<int>();
			stream.List("feedPoints", delegate(XMLInStream inStream)
			{
				var template = 0;
				// The int comes from the element's text content, not from an attribute.
				inStream.Content(ref template);
				feedPointsList.Add(template);
			});
			data.FeedPointsForLevels = feedPointsList.ToArray();
			// This End must come before the next Start so that feederStrengths is opened as a
			// sibling of enhancementLevels rather than inside it.
			stream.End();
			stream.Start("feederStrengths");
			stream.List("feederStrengthEntry", delegate(XMLInStream inStream)
			{
				var template = new FeederStrengthInfo();
				parseFeederStrengthInfo(inStream, template);
				// Keyed by Rarity, so there is at most one entry per rarity; a repeated rarity is
				// written over the earlier entry.
				data.FeederStrengthList[template.Rarity] = template;
			});
			stream.End();
		}

		/// <summary>
		/// Technologies are appended, not keyed, so every technology element is kept even when its
		/// id and lvl repeat another one.
		/// </summary>
		private void parseTechnologyData(XMLInStream stream, TechnologyData data)
		{
			stream.List("technology", delegate(XMLInStream inStream)
			{
				var template = new TechnologyTemplate();
				data.TechnologiesList.Add(template);
				parseTechnologyTemplate(inStream, template);
			});
		}

		/// <summary>
		/// Keyed by the npc_id attribute. Parts omitted from an NPC element leave the matching part
		/// field null; see parseNpcMechTemplate.
		/// </summary>
		private void parseNpcMechData(XMLInStream stream, NpcMechData data)
		{
			stream.List("mech", delegate(XMLInStream inStream)
			{
				var template = new NpcMechTemplate();
				parseNpcMechTemplate(inStream, template);
				data.MechList[template.NpcId] = template;
			});
		}

		/// <summary>
		/// Animations keep only their name and are appended in the order List visits them.
		/// </summary>
		private void parseCommonAnimations(XMLInStream stream, CommonAnimations data)
		{
			stream.List("animation", delegate(XMLInStream inStream)
			{
				var template = new AnimationTemplate();
				data.Animations.Add(template);
				parseAnimationTemplate(inStream, template);
			});
		}

		/// <summary>
		/// Keyed by TemplateId, which parsePlanetTemplate reads from the id attribute.
		/// </summary>
		private void parsePlanetData(XMLInStream stream, PlanetData data)
		{
			stream.List("planet", delegate(XMLInStream inStream)
			{
				var template = new PlanetTemplate();
				parsePlanetTemplate(inStream, template);
				data.PlanetList[template.TemplateId] = template;
			});
		}

		/// <summary>
		/// Every achievement kind goes into the single Achievements collection keyed by
		/// AchievementId, with the kinds read in the order of these List calls. Each kind parser
		/// only calls parseAchievementTemplate, so the element name alone decides the class
		/// created. An id reused across kinds keeps only the later kind: a build_achievement and a
		/// win_streak_achievement with the same id leave the win streak one.
		/// </summary>
		private void parseAchievementData(XMLInStream stream, AchievementData data)
		{
			stream.List("accuracy_achievement", delegate(XMLInStream inStream)
			{
				var template = new AccuracyAchievement();
				parseAccuracyAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("ally_achievement", delegate(XMLInStream inStream)
			{
				var template = new AcquireAllyAchievement();
				parseAcquireAllyAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("item_achievement", delegate(XMLInStream inStream)
			{
				var template = new AcquireItemAchievement();
				parseAcquireItemAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("referral_achievement", delegate(XMLInStream inStream)
			{
				var template = new AcquireReferralAchievement();
				parseAcquireReferralAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("build_achievement", delegate(XMLInStream inStream)
			{
				var template = new BuildAchievement();
				parseBuildAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("buy_ship_achievement", delegate(XMLInStream inStream)
			{
				var template = new BuyShipAchievement();
				parseBuyShipAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("defend_ship_achievement", delegate(XMLInStream inStream)
			{
				var template = new DefendedShipAchievement();
				parseDefendedShipAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("destroyer_achievement", delegate(XMLInStream inStream)
			{
				var template = new DestroyerAchievement();
				parseDestroyerAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("galactic_war_achievement", delegate(XMLInStream inStream)
			{
				var template = new EndGalacticWarAchievement();
				parseEndGalacticWarAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("planet_war_achievement", delegate(XMLInStream inStream)
			{
				var template = new EndPlanetWarAchievement();
				parseEndPlanetWarAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("equip_mech_achievement", delegate(XMLInStream inStream)
			{
				var template = new EquipMechAchievement();
				parseEquipMechAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("min_salvage_achievement", delegate(XMLInStream inStream)
			{
				var template = new MinSalvageAchievement();
				parseMinSalvageAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("resurgence_achievement", delegate(XMLInStream inStream)
			{
				var template = new ResurgenceAchievement();
				parseResurgenceAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("salvaged_same_item_achievement", delegate(XMLInStream inStream)
			{
				var template = new SalvagedSameItemAchievement();
				parseSalvagedSameItemAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("win_streak_achievement", delegate(XMLInStream inStream)
			{
				var template = new WinStreakAchievement();
				parseWinStreakAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("max_enhancement_achievement", delegate(XMLInStream inStream)
			{
				var template = new MaxEnhanceAchievement();
				parseMaxEnhanceAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("maxed_technology_achievement", delegate(XMLInStream inStream)
			{
				var template = new MaxedTechnologyAchievement();
				parseMaxedTechnologyAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("facebook_post_achievement", delegate(XMLInStream inStream)
			{
				var template = new FacebookPostAchievement();
				parseFacebookPostAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
			stream.List("new_mech_achievement", delegate(XMLInStream inStream)
			{
				var template = new NewMechAchievement();
				parseNewMechAchievement(inStream, template);
				data.Achievements[template.AchievementId] = template;
			});
		}

		/// <summary>
		/// Keyed by the id attribute read in parseVendorItemTemplate.
		/// </summary>
		private void parseVendorData(XMLInStream stream, VendorData data)
		{
			stream.List("item", delegate(XMLInStream inStream)
			{
				var template = new VendorItemTemplate();
				parseVendorItemTemplate(inStream, template);
				data.ItemList[template.Id] = template;
			});
		}

		/// <summary>
		/// Keyed by the consecutive login count. A dailyReward with consecutiveLogins of 3 is
		/// stored under key 3, and a second one with the same count replaces it.
		/// </summary>
		private void parseDailyRewardData(XMLInStream stream, DailyRewardData data)
		{
			stream.List("dailyReward", delegate(XMLInStream inStream)
			{
				var template = new DailyRewardTemplate();
				parseDailyRewardTemplate(inStream, template);
				data.DailyRewardList[template.ConsecutiveLogins] = template;
			});
		}

		/// <summary>
		/// Reads the shared building fields first, including the Lvl that becomes this ship's key,
		/// then the ship-only attributes.
		/// </summary>
		private void parseShipTemplate(XMLInStream stream, ShipTemplate data)
		{
			parseBuildingTemplate(stream, data);
			stream.Attribute("smallTokensPerDay", ref data.SmallTokensPerDay);
			stream.Attribute("maxCollectors", ref data.MaxCollectors);
			stream.Attribute("maxStorages", ref data.MaxStorages);
			stream.Attribute("buildDrones", ref data.BuildDrones);
		}

		/// <summary>
		/// Each facility goes through parseShipFacilityTemplate, which adds the ship level
		/// requirement on top of the building fields, before its own attributes.
		/// </summary>
		private void parseGoldStorageTemplate(XMLInStream stream, GoldStorageTemplate data)
		{
			parseShipFacilityTemplate(stream, data);
			stream.Attribute("capacity", ref data.Capacity);
		}

		private void parseGoldCollectorTemplate(XMLInStream stream, GoldCollectorTemplate data)
		{
			parseShipFacilityTemplate(stream, data);
			stream.Attribute("productionRatePerHr", ref data.ProductionRatePerHr);
			stream.Attribute("capacity", ref data.Capacity);
		}

		/// <summary>
		/// Reads only the inherited building and facility fields; a research center has no
		/// attributes of its own here.
		/// </summary>
		private void parseResearchCenterTemplate(XMLInStream stream, ResearchCenterTemplate data)
		{
			parseShipFacilityTemplate(stream, data);
		}

		private void parseFuelGeneratorTemplate(XMLInStream stream, FuelGeneratorTemplate data)
		{
			parseShipFacilityTemplate(stream, data);
			stream.Attribute("maxFuel", ref data.MaxFuel);
			stream.Attribute("fuelRegenPerMin", ref data.FuelRegenPerMin);
		}

		private void parseWarehouseTemplate(XMLInStream stream, WarehouseTemplate data)
		{
			parseShipFacilityTemplate(stream, data);
			stream.Attribute("addInvCapacity", ref data.AddInvCapacity);
		}

		private void parseCrewQuarterTemplate(XMLInStream stream, CrewQuarterTemplate data)
		{
			parseShipFacilityTemplate(stream, data);
			stream.Attribute("maxFocus", ref data.MaxFocus);
			stream.Attribute("focusRegenPerTurn", ref data.FocusRegenPerTurn);
		}

		private void parseHangarTemplate(XMLInStream stream, HangarTemplate data)
		{
			parseShipFacilityTemplate(stream, data);
			stream.Attribute("maxPower", ref data.MaxPower);
		}

		/// <summary>
		/// Both enum attributes are converted by Enum.Parse, which is case-sensitive, also accepts
		/// a numeric string, and throws on a name the enum does not define. A typo in key or
		/// buildingType therefore stops the whole load.
		/// </summary>
		private void parseFreeInstantBuildEntry(XMLInStream stream, FreeInstantBuildEntry data)
		{
			var template = default(string);
			stream.Attribute("key", out template);
			data.Key = (TutorialKey)Enum.Parse(typeof(TutorialKey), template);
			stream.Attribute("step", ref data.Step);
			var template2 = default(string);
			stream.Attribute("buildingType", out template2);
			data.BuildingType = (BuildingType)Enum.Parse(typeof(BuildingType), template2);
		}

		/// <summary>
		/// Reads the shared id and lvl first, then the activation attributes. AnimationEffect and
		/// Icon go straight into string fields with out, while the three enum attributes pass
		/// through a temporary string and Enum.Parse.
		/// </summary>
		private void parseActiveSkillTemplate(XMLInStream stream, ActiveSkillTemplate data)
		{
			parseSkillTemplate(stream, data);
			stream.Attribute("focusCost", ref data.FocusCost);
			stream.Attribute("animationEffect", out data.AnimationEffect);
			var template = default(string);
			stream.Attribute("animationTarget", out template);
			data.AnimationTarget = (SkillTargeting)Enum.Parse(typeof(SkillTargeting), template);
			var template2 = default(string);
			stream.Attribute("visualEffect", out template2);
			data.VisualEffect = (VisualEffect)Enum.Parse(typeof(VisualEffect), template2);
			stream.Attribute("icon", out data.Icon);
			var template3 = default(string);
			stream.Attribute("skillType", out template3);
			data.SkillType = (SkillType)Enum.Parse(typeof(SkillType), template3);
			// Each effects element becomes one Effects group with its own list of effect entries
			// and its own targeting value, so one skill can hold several groups with different
			// targeting.
			stream.List("effects", delegate(XMLInStream inStream)
			{
				var template4 = new Effects();
				data.EffectsList.Add(template4);
				parseEffects(inStream, template4);
			});
		}

		/// <summary>
		/// The stat_change child is optional. Without it StatModifiers is null, so code applying
		/// passive skills must check for null before reading the modifiers.
		/// </summary>
		private void parsePassiveSkillTemplate(XMLInStream stream, PassiveSkillTemplate data)
		{
			parseSkillTemplate(stream, data);
			if (stream.Has("stat_change"))
			{
				stream.Start("stat_change");
				parseStatModifiers(stream, data.StatModifiers);
				stream.End();
			}
			else
			{
				data.StatModifiers = null;
			}
			stream.Attribute("icon_name", out data.IconName);
		}

		/// <summary>
		/// Base parser for consumables; the id attribute read here becomes the ItemsData key.
		/// </summary>
		private void parseItemTemplate(XMLInStream stream, ItemTemplate data)
		{
			stream.Attribute("id", ref data.ItemId);
			stream.Attribute("name", out data.Name);
		}

		private void parseConsumableItemTemplate(XMLInStream stream, ConsumableItemTemplate data)
		{
			parseItemTemplate(stream, data);
			stream.Attribute("skillId", ref data.SkillId);
		}

		/// <summary>
		/// Mech parts read id and name directly rather than through parseItemTemplate, then rarity,
		/// limits and range type. Every part element needs valid rarity and rangeType names, since
		/// both go through Enum.Parse.
		/// </summary>
		private void parseMechPartTemplate(XMLInStream stream, MechPartTemplate data)
		{
			stream.Attribute("id", ref data.ItemId);
			stream.Attribute("name", out data.Name);
			var template = default(string);
			stream.Attribute("rarity", out template);
			data.Rarity = (Rarity)Enum.Parse(typeof(Rarity), template);
			stream.Attribute("maxLevel", ref data.MaxLevel);
			stream.Attribute("powerReq", ref data.PowerReq);
			var template2 = default(string);
			stream.Attribute("rangeType", out template2);
			data.RangeType = (RangeType)Enum.Parse(typeof(RangeType), template2);
		}

		/// <summary>
		/// Pilots reuse the common part attributes, so a pilot element also needs rarity, maxLevel,
		/// powerReq and rangeType alongside its gender and crit chance.
		/// </summary>
		private void parsePilotTemplate(XMLInStream stream, PilotTemplate data)
		{
			parseMechPartTemplate(stream, data);
			var template = default(string);
			stream.Attribute("gender", out template);
			data.Gender = (Gender)Enum.Parse(typeof(Gender), template);
			stream.Attribute("critChanceProc", ref data.CritChanceProc);
		}

		/// <summary>
		/// Arm elements carry the weapon stats plus one efficiency value per range band: melee,
		/// short, mid and long. attackAnimation is read as a plain string.
		/// </summary>
		private void parseArmMechPartTemplate(XMLInStream stream, ArmMechPartTemplate data)
		{
			parseMechPartTemplate(stream, data);
			var template = default(string);
			stream.Attribute("weaponType", out template);
			data.WeaponType = (WeaponType)Enum.Parse(typeof(WeaponType), template);
			stream.Attribute("dmgPerHit", ref data.DmgPerHit);
			stream.Attribute("accuracyPer", ref data.AccuracyPer);
			stream.Attribute("specialMult", ref data.SpecialMult);
			stream.Attribute("hitsPerAttack", ref data.HitsPerAttack);
			stream.Attribute("pushBackPerHit", ref data.PushBackPerHit);
			stream.Attribute("attackAnimation", out data.AttackAnimation);
			stream.Attribute("meleeRangeEfficiencyPer", ref data.MeleeRangeEfficiencyPer);
			stream.Attribute("shortRangeEfficiencyPer", ref data.ShortRangeEfficiencyPer);
			stream.Attribute("midRangeEfficiencyPer", ref data.MidRangeEfficiencyPer);
			stream.Attribute("longRangeEfficiencyPer", ref data.LongRangeEfficiencyPer);
		}

		private void parseLegsMechPartTemplate(XMLInStream stream, LegsMechPartTemplate data)
		{
			parseMechPartTemplate(stream, data);
			var template = default(string);
			stream.Attribute("legType", out template);
			data.LegType = (LegType)Enum.Parse(typeof(LegType), template);
			stream.Attribute("speed", ref data.Speed);
			stream.Attribute("evade", ref data.Evade);
			stream.Attribute("hp", ref data.Hp);
		}

		private void parseTorsoMechPartTemplate(XMLInStream stream, TorsoMechPartTemplate data)
		{
			parseMechPartTemplate(stream, data);
			var template = default(string);
			stream.Attribute("torsoType", out template);
			data.TorsoType = (TorsoType)Enum.Parse(typeof(TorsoType), template);
			stream.Attribute("hp", ref data.Hp);
			stream.Attribute("evade", ref data.Evade);
			stream.Attribute("speed", ref data.Speed);
		}

		/// <summary>
		/// The type is parsed first because the caller uses GachaType as the key as soon as this
		/// returns.
		/// </summary>
		private void parseGachaDataForType(XMLInStream stream, GachaDataForType data)
		{
			var template = default(string);
			stream.Attribute("gachaType", out template);
			data.GachaType = (GachaType)Enum.Parse(typeof(GachaType), template);
			// Second level of the gacha lookup, keyed by the tutorial key parsed inside
			// parseGachaDataForTutorialKey.
			stream.List("gachaDataForTutorial", delegate(XMLInStream inStream)
			{
				var template2 = new GachaDataForTutorialKey();
				parseGachaDataForTutorialKey(inStream, template2);
				data.GachaDataForTutorial[template2.TutorialKey] = template2;
			});
		}

		/// <summary>
		/// Rarity must name a Rarity value; the caller uses it as the FeederStrengthList key.
		/// </summary>
		private void parseFeederStrengthInfo(XMLInStream stream, FeederStrengthInfo data)
		{
			var template = default(string);
			stream.Attribute("rarity", out template);
			data.Rarity = (Rarity)Enum.Parse(typeof(Rarity), template);
			stream.Attribute("feederStrength", ref data.FeederStrength);
		}

		/// <summary>
		/// The three child blocks are each optional and nulled independently, so a technology may
		/// have requirements without modifiers, or the reverse. Ship and mech modifiers share
		/// parseStatModifiers and therefore accept the same modifier element names.
		/// </summary>
		private void parseTechnologyTemplate(XMLInStream stream, TechnologyTemplate data)
		{
			stream.Attribute("id", ref data.Id);
			stream.Attribute("lvl", ref data.Lvl);
			stream.Attribute("name", out data.Name);
			stream.Attribute("description", out data.Description);
			stream.Attribute("iconName", out data.IconName);
			if (stream.Has("reqs"))
			{
				stream.Start("reqs");
				parseTechnologyRequirements(stream, data.Reqs);
				stream.End();
			}
			else
			{
				data.Reqs = null;
			}
			if (stream.Has("shipModifiers"))
			{
				stream.Start("shipModifiers");
				parseStatModifiers(stream, data.ShipModifiers);
				stream.End();
			}
			else
			{
				data.ShipModifiers = null;
			}
			if (stream.Has("mechModifiers"))
			{
				stream.Start("mechModifiers");
				parseStatModifiers(stream, data.MechModifiers);
				stream.End();
			}
			else
			{
				data.MechModifiers = null;
			}
		}

		/// <summary>
		/// Five part slots are read the same way through parseMechPartInfo. Each slot is optional
		/// and set to null when its element is missing, so an NPC without arm elements has LeftArm
		/// and RightArm null.
		/// </summary>
		private void parseNpcMechTemplate(XMLInStream stream, NpcMechTemplate data)
		{
			stream.Attribute("npc_id", ref data.NpcId);
			stream.Attribute("name", out data.Name);
			if (stream.Has("pilot"))
			{
				stream.Start("pilot");
				parseMechPartInfo(stream, data.Pilot);
				stream.End();
			}
			else
			{
				data.Pilot = null;
			}
			if (stream.Has("torso"))
			{
				stream.Start("torso");
				parseMechPartInfo(stream, data.Torso);
				stream.End();
			}
			else
			{
				data.Torso = null;
			}
			if (stream.Has("leftArm"))
			{
				stream.Start("leftArm");
				parseMechPartInfo(stream, data.LeftArm);
				stream.End();
			}
			else
			{
				data.LeftArm = null;
			}
			if (stream.Has("rightArm"))
			{
				stream.Start("rightArm");
				parseMechPartInfo(stream, data.RightArm);
				stream.End();
			}
			else
			{
				data.RightArm = null;
			}
			if (stream.Has("legs"))
			{
				stream.Start("legs");
				parseMechPartInfo(stream, data.Legs);
				stream.End();
			}
			else
			{
				data.Legs = null;
			}
		}

		private void parseAnimationTemplate(XMLInStream stream, AnimationTemplate data)
		{
			stream.Attribute("name", out data.Name);
		}

		/// <summary>
		/// The id attribute fills TemplateId, which is the PlanetList key.
		/// </summary>
		private void parsePlanetTemplate(XMLInStream stream, PlanetTemplate data)
		{
			stream.Attribute("id", ref data.TemplateId);
			stream.Attribute("name", out data.Name);
			stream.Attribute("planetInfoPictureId", ref data.PlanetInfoPictureId);
			stream.Attribute("environmentId", ref data.EnvironmentId);
		}

		/// <summary>
		/// Shared by every achievement kind. The rewards child is opened without a Has check, and
		/// each reward is appended in the order List visits it.
		/// </summary>
		private void parseAchievementTemplate(XMLInStream stream, AchievementTemplate data)
		{
			stream.Attribute("achievementId", ref data.AchievementId);
			stream.Attribute("requiredCompletedAchievementId", ref data.RequiredCompletedAchievementId);
			stream.Attribute("requiredShipLevel", ref data.RequiredShipLevel);
			stream.Start("rewards");
			stream.List("reward", delegate(XMLInStream inStream)
			{
				var template = new AchievementReward();
				data.Rewards.Add(template);
				parseAchievementReward(inStream, template);
			});
			stream.End();
		}

		private void parseAccuracyAchievement(XMLInStream stream, AccuracyAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseAcquireAllyAchievement(XMLInStream stream, AcquireAllyAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseAcquireItemAchievement(XMLInStream stream, AcquireItemAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseAcquireReferralAchievement(XMLInStream stream, AcquireReferralAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseBuildAchievement(XMLInStream stream, BuildAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseBuyShipAchievement(XMLInStream stream, BuyShipAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseDefendedShipAchievement(XMLInStream stream, DefendedShipAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseDestroyerAchievement(XMLInStream stream, DestroyerAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseEndGalacticWarAchievement(XMLInStream stream, EndGalacticWarAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseEndPlanetWarAchievement(XMLInStream stream, EndPlanetWarAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseEquipMechAchievement(XMLInStream stream, EquipMechAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseMinSalvageAchievement(XMLInStream stream, MinSalvageAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseResurgenceAchievement(XMLInStream stream, ResurgenceAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseSalvagedSameItemAchievement(XMLInStream stream, SalvagedSameItemAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseWinStreakAchievement(XMLInStream stream, WinStreakAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseMaxEnhanceAchievement(XMLInStream stream, MaxEnhanceAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseMaxedTechnologyAchievement(XMLInStream stream, MaxedTechnologyAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseFacebookPostAchievement(XMLInStream stream, FacebookPostAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		private void parseNewMechAchievement(XMLInStream stream, NewMechAchievement data)
		{
			parseAchievementTemplate(stream, data);
		}

		/// <summary>
		/// Both enum attributes must be valid names for their enums; id becomes the VendorData key.
		/// </summary>
		private void parseVendorItemTemplate(XMLInStream stream, VendorItemTemplate data)
		{
			stream.Attribute("id", ref data.Id);
			var template = default(string);
			stream.Attribute("type", out template);
			data.Type = (VendorItemType)Enum.Parse(typeof(VendorItemType), template);
			stream.Attribute("count", ref data.Count);
			var template2 = default(string);
			stream.Attribute("priceType", out template2);
			data.PriceType = (PriceType)Enum.Parse(typeof(PriceType), template2);
			stream.Attribute("price", ref data.Price);
			stream.Attribute("extraArg", ref data.ExtraArg);
		}

		/// <summary>
		/// consecutiveLogins becomes the key used by parseDailyRewardData, and rewardType must name
		/// a RewardType value.
		/// </summary>
		private void parseDailyRewardTemplate(XMLInStream stream, DailyRewardTemplate data)
		{
			stream.Attribute("consecutiveLogins", ref data.ConsecutiveLogins);
			var template = default(string);
			stream.Attribute("rewardType", out template);
			data.RewardType = (RewardType)Enum.Parse(typeof(RewardType), template);
			stream.Attribute("rewardAmmount", ref data.RewardAmmount);
		}

		/// <summary>
		/// Root of the building chain: ships call it directly and every facility reaches it through
		/// parseShipFacilityTemplate. Lvl, cost, build time and prefab are read for all of them,
		/// and Lvl becomes their key.
		/// </summary>
		private void parseBuildingTemplate(XMLInStream stream, BuildingTemplate data)
		{
			stream.Attribute("lvl", ref data.Lvl);
			stream.Attribute("buildCostGold", ref data.BuildCostGold);
			stream.Attribute("buildTimeMins", ref data.BuildTimeMins);
			stream.Attribute("prefab", out data.Prefab);
		}

		/// <summary>
		/// Adds the ship level requirement to the building fields; every facility template parser
		/// calls this before reading its own attributes.
		/// </summary>
		private void parseShipFacilityTemplate(XMLInStream stream, ShipFacilityTemplate data)
		{
			parseBuildingTemplate(stream, data);
			stream.Attribute("shipLvlReq", ref data.ShipLvlReq);
		}

		/// <summary>
		/// id fills SkillId, the key used in both skill sections; lvl is stored but is not part of
		/// that key.
		/// </summary>
		private void parseSkillTemplate(XMLInStream stream, SkillTemplate data)
		{
			stream.Attribute("id", ref data.SkillId);
			stream.Attribute("lvl", ref data.Lvl);
		}

		/// <summary>
		/// Each effect kind has its own List call, so EffectsList is grouped by kind in the order
		/// of these calls rather than in document order: a doDmg element written before a
		/// statChange element still ends up after it. The targeting attribute on the group element
		/// must name a SkillTargeting value.
		/// </summary>
		private void parseEffects(XMLInStream stream, Effects data)
		{
			stream.List("statChange", delegate(XMLInStream inStream)
			{
				var template = new StatChangeEffect();
				data.EffectsList.Add(template);
				parseStatChangeEffect(inStream, template);
			});
			stream.List("doDmg", delegate(XMLInStream inStream)
			{
				var template = new DoDmgEffect();
				data.EffectsList.Add(template);
				parseDoDmgEffect(inStream, template);
			});
			stream.List("doDmgHpPer", delegate(XMLInStream inStream)
			{
				var template = new DoDmgHpPerEffect();
				data.EffectsList.Add(template);
				parseDoDmgHpPerEffect(inStream, template);
			});
			stream.List("doFocusDmg", delegate(XMLInStream inStream)
			{
				var template = new DoFocusDmgEffect();
				data.EffectsList.Add(template);
				parseDoFocusDmgEffect(inStream, template);
			});
			stream.List("healHpPer", delegate(XMLInStream inStream)
			{
				var template = new HealHpPerEffect();
				data.EffectsList.Add(template);
				parseHealHpPerEffect(inStream, template);
			});
			stream.List("knockBack", delegate(XMLInStream inStream)
			{
				var template = new KnockBackEffect();
				data.EffectsList.Add(template);
				parseKnockBackEffect(inStream, template);
			});
			stream.List("reflection", delegate(XMLInStream inStream)
			{
				var template = new ReflectionEffect();
				data.EffectsList.Add(template);
				parseReflectionEffect(inStream, template);
			});
			stream.List("attackDisable", delegate(XMLInStream inStream)
			{
				var template = new AttackDisableEffect();
				data.EffectsList.Add(template);
				parseAttackDisableEffect(inStream, template);
			});
			// A periodical effect can hold its own effects block, which calls back into this
			// method, so effects nest as deep as the XML goes.
			stream.List("periodical", delegate(XMLInStream inStream)
			{
				var template = new PeriodicalEffect();
				data.EffectsList.Add(template);
				parsePeriodicalEffect(inStream, template);
			});
			var template2 = default(string);
			stream.Attribute("targeting", out template2);
			data.Targeting = (SkillTargeting)Enum.Parse(typeof(SkillTargeting), template2);
		}

		/// <summary>
		/// As in parseEffects, modifiers are grouped by element name in the order add, mul, set,
		/// fin_set, per, add_item_lvl_mod, per_item_lvl_mod, not in document order. The element
		/// name alone picks the modifier class; every class reads the same stat, value and optional
		/// conditions through parseBaseStatModifier.
		/// </summary>
		private void parseStatModifiers(XMLInStream stream, StatModifiers data)
		{
			stream.List("add", delegate(XMLInStream inStream)
			{
				var template = new StatAddModifier();
				data.Modifiers.Add(template);
				parseStatAddModifier(inStream, template);
			});
			stream.List("mul", delegate(XMLInStream inStream)
			{
				var template = new StatMulModifier();
				data.Modifiers.Add(template);
				parseStatMulModifier(inStream, template);
			});
			stream.List("set", delegate(XMLInStream inStream)
			{
				var template = new StatSetModifier();
				data.Modifiers.Add(template);
				parseStatSetModifier(inStream, template);
			});
			stream.List("fin_set", delegate(XMLInStream inStream)
			{
				var template = new StatFinSetModifier();
				data.Modifiers.Add(template);
				parseStatFinSetModifier(inStream, template);
			});
			stream.List("per", delegate(XMLInStream inStream)
			{
				var template = new StatPerModifier();
				data.Modifiers.Add(template);
				parseStatPerModifier(inStream, template);
			});
			stream.List("add_item_lvl_mod", delegate(XMLInStream inStream)
			{
				var template = new StatAddPerLvlModifier();
				data.Modifiers.Add(template);
				parseStatAddPerLvlModifier(inStream, template);
			});
			stream.List("per_item_lvl_mod", delegate(XMLInStream inStream)
			{
				var template = new StatPerPerLvlModifier();
				data.Modifiers.Add(template);
				parseStatPerPerLvlModifier(inStream, template);
			});
		}

		/// <summary>
		/// Third level of the gacha lookup; steps are keyed by the tutorialStep number parsed in
		/// parseGachaDataForTutorialStep.
		/// </summary>
		private void parseGachaDataForTutorialKey(XMLInStream stream, GachaDataForTutorialKey data)
		{
			var template = default(string);
			stream.Attribute("tutorialKey", out template);
			data.TutorialKey = (TutorialKey)Enum.Parse(typeof(TutorialKey), template);
			stream.List("gachaDataForTutorialStep", delegate(XMLInStream inStream)
			{
				var template2 = new GachaDataForTutorialStep();
				parseGachaDataForTutorialStep(inStream, template2);
				data.GachaDataForTutorialStep[template2.TutorialStep] = template2;
			});
		}

		/// <summary>
		/// Reads one prerequisite as an id and level pair; only a single reqs element per
		/// technology is parsed.
		/// </summary>
		private void parseTechnologyRequirements(XMLInStream stream, TechnologyRequirements data)
		{
			stream.Attribute("id", ref data.Id);
			stream.Attribute("lvl", ref data.Lvl);
		}

		/// <summary>
		/// Reads the item reference, its level and its color for one NPC part slot.
		/// </summary>
		private void parseMechPartInfo(XMLInStream stream, MechPartInfo data)
		{
			stream.Attribute("item_id", ref data.ItemId);
			stream.Attribute("item_lvl", ref data.ItemLvl);
			stream.Attribute("color_rgb", ref data.ColorRgb);
		}

		/// <summary>
		/// rewardType must name a RewardType value; rewards are appended by
		/// parseAchievementTemplate in visit order.
		/// </summary>
		private void parseAchievementReward(XMLInStream stream, AchievementReward data)
		{
			var template = default(string);
			stream.Attribute("rewardType", out template);
			data.RewardType = (RewardType)Enum.Parse(typeof(RewardType), template);
			stream.Attribute("rewardAmount", ref data.RewardAmount);
		}

		/// <summary>
		/// Reads no attributes; every effect parser reaches it at the end of its base chain.
		/// </summary>
		private void parseEffect(XMLInStream stream, Effect data)
		{
		}

		private void parseStatChangeEffect(XMLInStream stream, StatChangeEffect data)
		{
			parseDurationEffect(stream, data);
		}

		/// <summary>
		/// Reads the damage type after the base chain. ReflectionEffect reuses this parser, so a
		/// reflection element also needs a valid type attribute.
		/// </summary>
		private void parseDoDmgEffect(XMLInStream stream, DoDmgEffect data)
		{
			parseADoDmgEffect(stream, data);
			var template = default(string);
			stream.Attribute("type", out template);
			data.Type = (SkillDmgType)Enum.Parse(typeof(SkillDmgType), template);
		}

		/// <summary>
		/// Goes through parseADoDmgEffect, not parseDoDmgEffect, so no type attribute is read here;
		/// only hpPer is added.
		/// </summary>
		private void parseDoDmgHpPerEffect(XMLInStream stream, DoDmgHpPerEffect data)
		{
			parseADoDmgEffect(stream, data);
			stream.Attribute("hpPer", ref data.HpPer);
		}

		private void parseDoFocusDmgEffect(XMLInStream stream, DoFocusDmgEffect data)
		{
			parseADoFocusDmgEffect(stream, data);
			stream.Attribute("focusDmg", ref data.FocusDmg);
		}

		private void parseHealHpPerEffect(XMLInStream stream, HealHpPerEffect data)
		{
			parseAHealEffect(stream, data);
			stream.Attribute("hpPer", ref data.HpPer);
		}

		private void parseKnockBackEffect(XMLInStream stream, KnockBackEffect data)
		{
			parseEffect(stream, data);
			stream.Attribute("distance", ref data.Distance);
		}

		private void parseReflectionEffect(XMLInStream stream, ReflectionEffect data)
		{
			parseDoDmgEffect(stream, data);
		}

		private void parseAttackDisableEffect(XMLInStream stream, AttackDisableEffect data)
		{
			parseDurationEffect(stream, data);
		}

		/// <summary>
		/// Reads duration and startOnInitialTurn through the continuous chain, then an optional
		/// nested effects block. Without that block EffectsList is null rather than an empty group.
		/// </summary>
		private void parsePeriodicalEffect(XMLInStream stream, PeriodicalEffect data)
		{
			parseContinuousEffect(stream, data);
			if (stream.Has("effects"))
			{
				stream.Start("effects");
				parseEffects(stream, data.EffectsList);
				stream.End();
			}
			else
			{
				data.EffectsList = null;
			}
		}

		/// <summary>
		/// Root of every modifier chain. stat must name a StatType and value is read for every
		/// modifier. The conditions block is optional, and Conditions is null when it is missing.
		/// </summary>
		private void parseBaseStatModifier(XMLInStream stream, BaseStatModifier data)
		{
			var template = default(string);
			stream.Attribute("stat", out template);
			data.StatType = (StatType)Enum.Parse(typeof(StatType), template);
			stream.Attribute("value", ref data.Value);
			if (stream.Has("conditions"))
			{
				stream.Start("conditions");
				parseConditions(stream, data.Conditions);
				stream.End();
			}
			else
			{
				data.Conditions = null;
			}
		}

		private void parseStatAddModifier(XMLInStream stream, StatAddModifier data)
		{
			parseBaseStatModifier(stream, data);
		}

		private void parseStatMulModifier(XMLInStream stream, StatMulModifier data)
		{
			parseBaseStatModifier(stream, data);
		}

		private void parseStatSetModifier(XMLInStream stream, StatSetModifier data)
		{
			parseBaseStatModifier(stream, data);
		}

		/// <summary>
		/// fin_set modifiers parse exactly like set modifiers; only the class created in
		/// parseStatModifiers differs.
		/// </summary>
		private void parseStatFinSetModifier(XMLInStream stream, StatFinSetModifier data)
		{
			parseStatSetModifier(stream, data);
		}

		/// <summary>
		/// per modifiers reach parseBaseStatModifier through the mul parser and read nothing extra.
		/// </summary>
		private void parseStatPerModifier(XMLInStream stream, StatPerModifier data)
		{
			parseStatMulModifier(stream, data);
		}

		/// <summary>
		/// The per-level variants add nothing to parsing: add_item_lvl_mod goes through the add
		/// chain, and per_item_lvl_mod goes through per and then mul, both ending at
		/// parseBaseStatModifier.
		/// </summary>
		private void parseStatAddPerLvlModifier(XMLInStream stream, StatAddPerLvlModifier data)
		{
			parseStatAddModifier(stream, data);
		}

		private void parseStatPerPerLvlModifier(XMLInStream stream, StatPerPerLvlModifier data)
		{
			parseStatPerModifier(stream, data);
		}

		/// <summary>
		/// Fourth level of the gacha lookup; each item part is keyed by its itemType.
		/// </summary>
		private void parseGachaDataForTutorialStep(XMLInStream stream, GachaDataForTutorialStep data)
		{
			stream.Attribute("tutorialStep", ref data.TutorialStep);
			stream.List("gachaDataForItemPart", delegate(XMLInStream inStream)
			{
				var template = new GachaDataForItemPart();
				parseGachaDataForItemPart(inStream, template);
				data.GachaDataForItemPart[template.ItemType] = template;
			});
		}

		/// <summary>
		/// Duration effects read nothing beyond the continuous fields, so stat change and attack
		/// disable elements both carry duration and startOnInitialTurn.
		/// </summary>
		private void parseDurationEffect(XMLInStream stream, DurationEffect data)
		{
			parseContinuousEffect(stream, data);
		}

		private void parseADoDmgEffect(XMLInStream stream, ADoDmgEffect data)
		{
			parseEffect(stream, data);
		}

		private void parseADoFocusDmgEffect(XMLInStream stream, ADoFocusDmgEffect data)
		{
			parseEffect(stream, data);
		}

		private void parseAHealEffect(XMLInStream stream, AHealEffect data)
		{
			parseEffect(stream, data);
		}

		/// <summary>
		/// Reached by stat change, attack disable and periodical effects; both attributes are read
		/// for each of them.
		/// </summary>
		private void parseContinuousEffect(XMLInStream stream, ContinuousEffect data)
		{
			parseEffect(stream, data);
			stream.Attribute("duration", ref data.Duration);
			stream.Attribute("startOnInitialTurn", ref data.StartOnInitialTurn);
		}

		/// <summary>
		/// Builds a condition tree recursively. An and child becomes a plain Conditions node and an
		/// or child becomes an OrConditions node parsed by this same method, so both accept the
		/// same children and only the node class tells them apart. Children are grouped by kind in
		/// the order and, or, weapon, range, distance, skillDmgType. Conditions holding one or with
		/// two weapon leaves yield one OrConditions entry whose ConditionsList has two
		/// WeaponTypeCondition entries.
		/// </summary>
		private void parseConditions(XMLInStream stream, Conditions data)
		{
			parseCondition(stream, data);
			stream.List("and", delegate(XMLInStream inStream)
			{
				var template = new Conditions();
				data.ConditionsList.Add(template);
				parseConditions(inStream, template);
			});
			stream.List("or", delegate(XMLInStream inStream)
			{
				var template = new OrConditions();
				data.ConditionsList.Add(template);
				parseOrConditions(inStream, template);
			});
			stream.List("weapon", delegate(XMLInStream inStream)
			{
				var template = new WeaponTypeCondition();
				data.ConditionsList.Add(template);
				parseWeaponTypeCondition(inStream, template);
			});
			stream.List("range", delegate(XMLInStream inStream)
			{
				var template = new RangeTypeCondition();
				data.ConditionsList.Add(template);
				parseRangeTypeCondition(inStream, template);
			});
			stream.List("distance", delegate(XMLInStream inStream)
			{
				var template = new DistanceCondition();
				data.ConditionsList.Add(template);
				parseDistanceCondition(inStream, template);
			});
			stream.List("skillDmgType", delegate(XMLInStream inStream)
			{
				var template = new SkillDmgTypeCondition();
				data.ConditionsList.Add(template);
				parseSkillDmgTypeCondition(inStream, template);
			});
		}

		/// <summary>
		/// Fifth level of the gacha lookup: rarities under one item part are keyed by Rarity, and
		/// each has its own wage and item list.
		/// </summary>
		private void parseGachaDataForItemPart(XMLInStream stream, GachaDataForItemPart data)
		{
			var template = default(string);
			stream.Attribute("itemType", out template);
			data.ItemType = (GachaItemType)Enum.Parse(typeof(GachaItemType), template);
			stream.List("gachaDataForRarity", delegate(XMLInStream inStream)
			{
				var template2 = new GachaDataForRarity();
				parseGachaDataForRarity(inStream, template2);
				data.GachaDataForRarity[template2.Rarity] = template2;
			});
		}

		/// <summary>
		/// Reads no attributes; the group parser and every leaf condition parser call it first as
		/// their base step.
		/// </summary>
		private void parseCondition(XMLInStream stream, Condition data)
		{
		}

		private void parseOrConditions(XMLInStream stream, OrConditions data)
		{
			parseConditions(stream, data);
		}

		/// <summary>
		/// Leaf condition: the type attribute must name a WeaponType value.
		/// </summary>
		private void parseWeaponTypeCondition(XMLInStream stream, WeaponTypeCondition data)
		{
			parseCondition(stream, data);
			var template = default(string);
			stream.Attribute("type", out template);
			data.Type = (WeaponType)Enum.Parse(typeof(WeaponType), template);
		}

		/// <summary>
		/// Leaf condition: the type attribute must name a RangeType value.
		/// </summary>
		private void parseRangeTypeCondition(XMLInStream stream, RangeTypeCondition data)
		{
			parseCondition(stream, data);
			var template = default(string);
			stream.Attribute("type", out template);
			data.Type = (RangeType)Enum.Parse(typeof(RangeType), template);
		}

		/// <summary>
		/// Distance conditions read their band from the range attribute, not from type like the
		/// other leaf conditions.
		/// </summary>
		private void parseDistanceCondition(XMLInStream stream, DistanceCondition data)
		{
			parseCondition(stream, data);
			var template = default(string);
			stream.Attribute("range", out template);
			data.Range = (DistanceRange)Enum.Parse(typeof(DistanceRange), template);
		}

		/// <summary>
		/// Leaf condition: the type attribute must name a SkillDmgType value, the same enum used by
		/// doDmg effects.
		/// </summary>
		private void parseSkillDmgTypeCondition(XMLInStream stream, SkillDmgTypeCondition data)
		{
			parseCondition(stream, data);
			var template = default(string);
			stream.Attribute("type", out template);
			data.Type = (SkillDmgType)Enum.Parse(typeof(SkillDmgType), template);
		}

		/// <summary>
		/// Last level of the gacha lookup. The rarity's own wage sits beside a list of items, each
		/// with its own wage. Items are appended in visit order, and nothing here stops an itemId
		/// from repeating.
		/// </summary>
		private void parseGachaDataForRarity(XMLInStream stream, GachaDataForRarity data)
		{
			var template = default(string);
			stream.Attribute("rarity", out template);
			data.Rarity = (Rarity)Enum.Parse(typeof(Rarity), template);
			stream.Attribute("wage", ref data.Wage);
			stream.List("item", delegate(XMLInStream inStream)
			{
				var template2 = new GachaItem();
				data.Items.Add(template2);
				parseGachaItem(inStream, template2);
			});
		}

		/// <summary>
		/// Reads the item id and its wage. There is no enum conversion here, so no name check
		/// applies.
		/// </summary>
		private void parseGachaItem(XMLInStream stream, GachaItem data)
		{
			stream.Attribute("itemId", ref data.ItemId);
			stream.Attribute("wage", ref data.Wage);
		}
	}
}

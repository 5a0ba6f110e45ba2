/*
 * Gathers all the static game data tables into one object. It covers ship data, base buildings
 * (gold storage and collectors, research centers, fuel generator, warehouse, crew quarters,
 * hangar), tutorial instant-build data, skills, items, mech parts, gacha, item enhancement,
 * technology, NPC mechs, common animations, planets, achievements, vendors and daily rewards.
 */
namespace Mech.StaticData
{
	public class StaticData
	{
	    /// <summary>
	    /// Each section is created when the object is constructed, so a new instance has no null
	    /// sections. These are public fields, though, and can be replaced.
	    /// </summary>
	    public ShipData ShipData = new ShipData ();
	    public GoldStorageData GoldStorageData = new GoldStorageData ();
		public GoldCollectorsData GoldCollectorsData = new GoldCollectorsData ();
		public ResearchCenterData ResearchCentersData = new ResearchCenterData ();
		public FuelGeneratorData FuelGeneratorData = new FuelGeneratorData ();
		public WarehouseData WarehouseData = new WarehouseData ();
		public CrewQuarterData CrewQuarterData = new CrewQuarterData ();
		public HangarData HangarData = new HangarData ();
		public TutorialFreeInstantBuildData TutorialFreeInstantBuildData = new TutorialFreeInstantBuildData ();
	    /// <summary>
	    /// Active and passive skill definitions are kept in separate tables.
	    /// </summary>
	    public ActiveSkillData ActiveSkillData = new ActiveSkillData ();
		public PassiveSkillData PassiveSkillData = new PassiveSkillData ();
		public ItemsData ItemsData = new ItemsData ();
		public MechPartsData MechPartsData = new MechPartsData ();
		public GachaData GachaData = new GachaData ();
		public ItemEnhancementData ItemEnhancementData = new ItemEnhancementData ();
		public TechnologyData TechnologyData = new TechnologyData ();
		public NpcMechData NpcMechData = new NpcMechData ();
	    public CommonAnimations CommonAnimations = new CommonAnimations ();
		public PlanetData PlanetData = new PlanetData ();
		public AchievementData AchievementData = new AchievementData ();
		public VendorData VendorData = new VendorData ();
		public DailyRewardData DailyRewardData = new DailyRewardData ();
	}
}

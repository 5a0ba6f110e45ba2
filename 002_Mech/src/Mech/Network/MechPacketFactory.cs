/*
 * Fills the shared packet factory's id table. Each packet class in Mech.Network.Packets is paired
 * with one small integer, and that pairing is how a numeric id and a class are matched.
 * RegisterPackets is the override through which these pairs are handed to the base factory, with
 * one RegisterPacket call per type. The ids run from 0 to 159 with no gaps and no repeats, 160 in
 * all. They cover request types, response types and the data records that other packets embed,
 * such as RankingInfo and InventoryItemInfoPacket. Any peer that decodes the same stream has to
 * use the identical pairing.
 */
namespace Mech.Network {
	
	using Mech.Network.Packets;
	
	
	/// <summary>
	/// Holds no state of its own: everything apart from the id list comes from PacketFactoryImpl.
	/// </summary>
	public class MechPacketFactory : Toolbox.Network.Packets.PacketFactoryImpl {
		
		/// <summary>
		/// Empty, so building the factory does only what the base constructor does.
		/// </summary>
		public MechPacketFactory() {
		}
		
		/// <summary>
		/// The ids are the contract. Renumbering a type, or inserting a new one in the middle
		/// instead of taking the next free id (160), changes which class a given id maps to, so a
		/// peer built from the older table decodes those packets as the wrong type. This method
		/// makes no duplicate check, so keeping every id unique is up to whoever edits the list.
		/// </summary>
		protected override void RegisterPackets() {
			// The number passed, not the position in this list, is the id given to the type; here
			// id 1 is registered one line before id 0.
			base.RegisterPacket<SM_BATCHED_PACKET>(1);
			base.RegisterPacket<SM_INIT>(0);
			// From id 2 on, types follow ordinal name order and take consecutive ids, so a type's
			// id is its position in that sorted run plus 2. For example, AllyInfoPacketData at
			// position 0 gets 2, and TechnologyInfo, last at position 157, gets 159.
			base.RegisterPacket<AllyInfoPacketData>(2);
			base.RegisterPacket<AttackInfo>(3);
			base.RegisterPacket<BulletinMessagePacket>(4);
			// The CM_ types form one contiguous block, ids 5 through 62.
			base.RegisterPacket<CM_ACHIEVEMENT_FB_BRAG>(5);
			base.RegisterPacket<CM_ALLY_INVITE_CANCEL>(6);
			base.RegisterPacket<CM_ALLY_INVITE_REQUEST>(7);
			base.RegisterPacket<CM_ALLY_INVITE_RESPONSE>(8);
			base.RegisterPacket<CM_ALLY_REMOVE>(9);
			base.RegisterPacket<CM_ASSEMBLE_MECH>(10);
			base.RegisterPacket<CM_AUTH>(11);
			base.RegisterPacket<CM_BUILD_GOLD_COLLECTOR>(12);
			base.RegisterPacket<CM_BUILD_GOLD_STORAGE>(13);
			base.RegisterPacket<CM_BUILD_SHIP>(14);
			base.RegisterPacket<CM_BULLETIN_BOARD>(15);
			base.RegisterPacket<CM_BULLETIN_BOARD_CHANGES>(16);
			base.RegisterPacket<CM_BULLETIN_POST>(17);
			base.RegisterPacket<CM_BULLETIN_REMOVE_POST>(18);
			base.RegisterPacket<CM_BUY_TECHNOLOGY>(19);
			base.RegisterPacket<CM_COLLECT_FRIEND_POINTS>(20);
			base.RegisterPacket<CM_COLLECT_GOLD>(21);
			base.RegisterPacket<CM_COLLECT_SMALL_TOKENS>(22);
			base.RegisterPacket<CM_CONNECT_TO_FACEBOOK>(23);
			base.RegisterPacket<CM_CREATE_ACC>(24);
			base.RegisterPacket<CM_DETAILED_OTHER_PLAYER_INFO>(25);
			base.RegisterPacket<CM_DISASSEMBLE_MECH>(26);
			base.RegisterPacket<CM_ENHANCE_MECH_PART>(27);
			base.RegisterPacket<CM_GCM_ID>(28);
			base.RegisterPacket<CM_GOOGLE_IAB_VERIFY_TRANSACTION>(29);
			base.RegisterPacket<CM_INSTANT_BUILD>(30);
			base.RegisterPacket<CM_ITUNES_VERIFY_TRASNACTION>(31);
			base.RegisterPacket<CM_JOIN_ALLY_GALACTIC_WAR>(32);
			base.RegisterPacket<CM_JOIN_GALACTIC_WAR>(33);
			base.RegisterPacket<CM_KONGREGATE_PURCHASE>(34);
			base.RegisterPacket<CM_LAND_ON_PLANET>(35);
			base.RegisterPacket<CM_MAIL_READ>(36);
			base.RegisterPacket<CM_MAIL_REMOVE>(37);
			base.RegisterPacket<CM_MECH_CHANGE_NAME>(38);
			base.RegisterPacket<CM_MECH_FIGHT_NEXT_TURN>(39);
			base.RegisterPacket<CM_MECH_FIGHT_START>(40);
			base.RegisterPacket<CM_MECH_PAINT>(41);
			base.RegisterPacket<CM_REPORT_ACCURACY_GRADE>(42);
			base.RegisterPacket<CM_REPORT_CLICKED_FACEBOOK_POST>(43);
			base.RegisterPacket<CM_REPORT_FACEBOOK_POST>(44);
			base.RegisterPacket<CM_REQUEST_BATTLE>(45);
			base.RegisterPacket<CM_REQUEST_FRIENDLY_BATTLE>(46);
			base.RegisterPacket<CM_REQUEST_GACHA>(47);
			base.RegisterPacket<CM_REQUEST_MINIGAME_REWARD>(48);
			base.RegisterPacket<CM_REQUEST_NPC_BATTLE>(49);
			base.RegisterPacket<CM_REQUEST_PVP_BATTLE>(50);
			base.RegisterPacket<CM_REQUEST_RANKING>(51);
			base.RegisterPacket<CM_REQUEST_REFUEL>(52);
			base.RegisterPacket<CM_REQUEST_REVENGE_BATTLE>(53);
			base.RegisterPacket<CM_REQUEST_WITHDRAW_PVP_BATTLE>(54);
			base.RegisterPacket<CM_RESET_TECHNOLOGIES>(55);
			base.RegisterPacket<CM_SET_SHIP_EXTRA_SKILLS>(56);
			base.RegisterPacket<CM_SHIP_UPGRADE>(57);
			base.RegisterPacket<CM_UPDATE_PLAYER_SETTINGS>(58);
			base.RegisterPacket<CM_UPGRADE_BUILDING>(59);
			base.RegisterPacket<CM_UPGRADE_GOLD_COLLECTOR>(60);
			base.RegisterPacket<CM_UPGRADE_GOLD_STORAGE>(61);
			base.RegisterPacket<CM_VENDOR_BUY>(62);
			base.RegisterPacket<CompletedAchievement>(63);
			base.RegisterPacket<DetailedPlanetUpdatePacket>(64);
			base.RegisterPacket<EffectResult>(65);
			base.RegisterPacket<EquippedMechPartInfoPacket>(66);
			base.RegisterPacket<EquippedMechPartUpdate>(67);
			base.RegisterPacket<ExAllyInfoPacketData>(68);
			base.RegisterPacket<FullMechInfoPacket>(69);
			base.RegisterPacket<GoldCollectorInfoPacket>(70);
			base.RegisterPacket<GoldCollectorUpdatePacket>(71);
			base.RegisterPacket<GoldStorageInfoPacket>(72);
			base.RegisterPacket<GoldStorageUpdatePacket>(73);
			base.RegisterPacket<InventoryItemInfoPacket>(74);
			base.RegisterPacket<MailPacket>(75);
			base.RegisterPacket<MatchInfoPacket>(76);
			base.RegisterPacket<MatchResponsePacket>(77);
			base.RegisterPacket<MechInfoPacket>(78);
			base.RegisterPacket<MechPartColorInfoPacket>(79);
			base.RegisterPacket<MechPartEnhanceInfoUpdatePacket>(80);
			base.RegisterPacket<MechPartEnhancementInfo>(81);
			base.RegisterPacket<MechPartInfoPacket>(82);
			base.RegisterPacket<MechPartSwitchInfo>(83);
			base.RegisterPacket<MechPartsInfoPacket>(84);
			base.RegisterPacket<MechSlotInfoPacket>(85);
			base.RegisterPacket<MechUpdatePacket>(86);
			base.RegisterPacket<MechsOrderUpdate>(87);
			base.RegisterPacket<OpponentMechInfoPacket>(88);
			base.RegisterPacket<PlanetInfoPacket>(89);
			base.RegisterPacket<PlanetUpdatePacket>(90);
			base.RegisterPacket<PlayerInfoPacket>(91);
			base.RegisterPacket<PlayerSettingPairPacketData>(92);
			base.RegisterPacket<ProducedResourceData>(93);
			base.RegisterPacket<RankingInfo>(94);
			base.RegisterPacket<RequestMatchPacket>(95);
			base.RegisterPacket<RewardInfo>(96);
			// The SM_ types continue from 97 through 154, apart from the two registered at ids 0
			// and 1 above.
			base.RegisterPacket<SM_ALLIES_ADD>(97);
			base.RegisterPacket<SM_ALLIES_INFO>(98);
			base.RegisterPacket<SM_ALLIES_REM>(99);
			base.RegisterPacket<SM_ALLY_COMPETITION_END>(100);
			base.RegisterPacket<SM_ALLY_COMPETITION_UPDATE>(101);
			base.RegisterPacket<SM_ALLY_INVITE_RESPONSE>(102);
			base.RegisterPacket<SM_ASSEMBLE_MECH>(103);
			base.RegisterPacket<SM_AUTH_RESPONSE>(104);
			base.RegisterPacket<SM_BUILD_RESULT>(105);
			base.RegisterPacket<SM_BULETIN_POST_RESPONSE>(106);
			base.RegisterPacket<SM_BULLETIN_BOARD>(107);
			base.RegisterPacket<SM_BULLETIN_BOARD_CHANGES>(108);
			base.RegisterPacket<SM_BULLETIN_REMOVE_POST_RESPONSE>(109);
			base.RegisterPacket<SM_BUY_TECHNOLOGY>(110);
			base.RegisterPacket<SM_COMPLETED_ACHIEVEMENT>(111);
			base.RegisterPacket<SM_COMPLETED_ACHIEVEMENTS_INFO>(112);
			base.RegisterPacket<SM_CONNECTION_CLOSED>(113);
			base.RegisterPacket<SM_CREATE_ACC_RESPONSE>(114);
			base.RegisterPacket<SM_DETAILED_OTHER_PLAYER_INFO>(115);
			base.RegisterPacket<SM_DISASSEMBLE_MECH>(116);
			base.RegisterPacket<SM_FACEBOOK_CONNECTION_RESPONSE>(117);
			base.RegisterPacket<SM_FACEBOOK_FRIEND_GAVE_FUEL>(118);
			base.RegisterPacket<SM_GACHA_FAILED>(119);
			base.RegisterPacket<SM_GACHA_SUCCEES>(120);
			base.RegisterPacket<SM_GALACTIC_WAR_INFO>(121);
			base.RegisterPacket<SM_GALAXY_WAR_FINISHED>(122);
			base.RegisterPacket<SM_GAME_INITIALIZED>(123);
			base.RegisterPacket<SM_GAME_STATE>(124);
			base.RegisterPacket<SM_GOLD_COLLECTED>(125);
			base.RegisterPacket<SM_GOOGLE_IAB_TRANSACTION_RESPONSE>(126);
			base.RegisterPacket<SM_INSTANT_BUILD>(127);
			base.RegisterPacket<SM_ITUNES_KNOWN_TRANSACTIONS>(128);
			base.RegisterPacket<SM_JOIN_ALLY_GALACTIC_WAR>(129);
			base.RegisterPacket<SM_MAIL_REMOVE>(130);
			base.RegisterPacket<SM_MECH_CHANGE_NAME>(131);
			base.RegisterPacket<SM_MECH_FIGHT_END>(132);
			base.RegisterPacket<SM_MECH_FIGHT_START_RESPONSE>(133);
			base.RegisterPacket<SM_MECH_FIGHT_TURN>(134);
			base.RegisterPacket<SM_MECH_PAINT_RESULT>(135);
			base.RegisterPacket<SM_MECH_PART_ENHANCE_RESULT>(136);
			base.RegisterPacket<SM_MINIGAME_RESULT>(137);
			base.RegisterPacket<SM_PLAYER_INVENTORY>(138);
			base.RegisterPacket<SM_PLAYER_SETTINGS>(139);
			base.RegisterPacket<SM_PURCHASE_RESULT>(140);
			base.RegisterPacket<SM_PVP_BATTLE_RESULT>(141);
			base.RegisterPacket<SM_PVP_BATTLE_START>(142);
			base.RegisterPacket<SM_RANKING>(143);
			base.RegisterPacket<SM_REFUEL_RESPONSE>(144);
			base.RegisterPacket<SM_REMOVE_MECH_PART>(145);
			base.RegisterPacket<SM_REQUEST_BATTLE_RESPONSE>(146);
			base.RegisterPacket<SM_RESET_TECHNOLOGIES>(147);
			base.RegisterPacket<SM_SET_SHUTDOWN_STATE>(148);
			base.RegisterPacket<SM_SHIP_EXTRA_SKILLS>(149);
			base.RegisterPacket<SM_SUCCESS_PURCHASE_RESPONSE>(150);
			base.RegisterPacket<SM_TREASURE_RESULT>(151);
			base.RegisterPacket<SM_UPGRADE_BUILDING_RESULT>(152);
			base.RegisterPacket<SM_VENDOR_BUY_RESULT>(153);
			base.RegisterPacket<SM_WAR_OVER_PLANET_FINISHED>(154);
			base.RegisterPacket<ShipInfoPacket>(155);
			base.RegisterPacket<ShipUpdatePacket>(156);
			base.RegisterPacket<SkillUseInfo>(157);
			base.RegisterPacket<StatChangeInfo>(158);
			// Highest id in the table; a type appended after it would take 160 without disturbing
			// any existing pair.
			base.RegisterPacket<TechnologyInfo>(159);
		}
	}
}

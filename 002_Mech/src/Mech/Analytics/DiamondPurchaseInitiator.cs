namespace Mech.Analytics
{
	/// <summary>
	/// Where the player was sent to the diamond store from; logged by name.
	/// </summary>
	public enum DiamondPurchaseInitiator
	{
		MAIN_MENU,
		OPPONENT_MENU,
		REFUEL_POPUP,
		SPEED_UP,
		MECH_PAINTING,
		RESET_TECH_TREE,
		PURCHASE_SHIP,
		VENDOR,
		STORE_ULTRA_RARE_PACK
	}
}

using UnityEngine;
namespace Mech.Purchase
{
    public static class MobileProductIdUtil
    {
        public static string DIAMOND_COST_20_COST_STR = "1.99";
        public static string DIAMOND_COST_50_COST_STR = "4.99";
        public static string DIAMOND_COST_110_COST_STR = "9.99";
        public static string DIAMOND_COST_240_COST_STR = "19.99";
        public static string DIAMOND_COST_700_COST_STR = "49.99";
        public static string DIAMOND_COST_1500_COST_STR = "99.99";

        public static string IosDiamonds20PurchaseIdStr = "com.cylefen.duelingblades.20diamonds";
        public static string IosDiamonds110PurchaseIdStr = "com.cylefen.duelingblades.110Diamonds";
        public static string IosDiamonds240PurchaseIdStr = "com.cylefen.duelingblades.240Diamonds";
        public static string IosDiamonds700PurchaseIdStr = "com.cylefen.duelingblades.700Diamonds";
        public static string IosDiamonds1500PurchaseIdStr = "com.cylefen.duelingblades.1500Diamonds";

        public static string AndroidDiamonds20PurchaseIdStr = "com.dortebexgames.mechconquest.20diamonds";
        public static string AndroidDiamonds110PurchaseIdStr = "com.dortebexgames.mechconquest.110diamonds";
        public static string AndroidDiamonds240PurchaseIdStr = "com.dortebexgames.mechconquest.240diamonds";
        public static string AndroidDiamonds700PurchaseIdStr = "com.dortebexgames.mechconquest.700diamonds";
        public static string AndroidDiamonds1500PurchaseIdStr = "com.dortebexgames.mechconquest.1500diamonds";

		public static string GetIdStrByProductId(this MobileProductId productId)
		{
			string retVal = string.Empty;
			bool isAndroid = false;
#if UNITY_ANDROID
			isAndroid = true;
#endif
			switch(productId)
			{
				case MobileProductId.DIAMONDS_20:
					retVal = isAndroid ? AndroidDiamonds20PurchaseIdStr : IosDiamonds20PurchaseIdStr;
					break;
				case MobileProductId.DIAMONDS_110:
					retVal = isAndroid ? AndroidDiamonds110PurchaseIdStr : IosDiamonds110PurchaseIdStr;
					break;
				case MobileProductId.DIAMONDS_240:
					retVal = isAndroid ? AndroidDiamonds240PurchaseIdStr : IosDiamonds240PurchaseIdStr;
					break;
				case MobileProductId.DIAMONDS_700:
					retVal = isAndroid ? AndroidDiamonds700PurchaseIdStr : IosDiamonds700PurchaseIdStr;
					break;
				case MobileProductId.DIAMONDS_1500:
					retVal = isAndroid ? AndroidDiamonds1500PurchaseIdStr : IosDiamonds1500PurchaseIdStr;
					break;
			}
			return retVal;
		}
		public static MobileProductId GetProductByIdStr(string productIdStr)
		{
			MobileProductId retVal;
			if(productIdStr == IosDiamonds20PurchaseIdStr || productIdStr == AndroidDiamonds20PurchaseIdStr)
			{
				retVal = MobileProductId.DIAMONDS_20;
			}
			else if(productIdStr == IosDiamonds110PurchaseIdStr || productIdStr == AndroidDiamonds110PurchaseIdStr)
			{
				retVal = MobileProductId.DIAMONDS_110;
			}
			else if(productIdStr == IosDiamonds240PurchaseIdStr || productIdStr == AndroidDiamonds240PurchaseIdStr)
			{
				retVal = MobileProductId.DIAMONDS_240;
			}
			else if(productIdStr == IosDiamonds700PurchaseIdStr || productIdStr == AndroidDiamonds700PurchaseIdStr)
			{
				retVal = MobileProductId.DIAMONDS_700;
			}
			else if(productIdStr == IosDiamonds1500PurchaseIdStr || productIdStr == AndroidDiamonds1500PurchaseIdStr)
			{
				retVal = MobileProductId.DIAMONDS_1500;
			}
			else
			{
				retVal = MobileProductId.DIAMONDS_20;
				Debug.LogWarning("Unhandled product id " + productIdStr + "for Android or Ios StoreProductId!!!");
			}

			
			return retVal;
		}

		public static string GetCostStr(this MobileProductId productId)
        {
            string retVal = string.Empty;
            switch(productId)
            {
                case MobileProductId.DIAMONDS_20:
                    retVal = DIAMOND_COST_20_COST_STR;
                    break;
                case MobileProductId.DIAMONDS_50:
                    retVal = DIAMOND_COST_50_COST_STR;
                    break;
                case MobileProductId.DIAMONDS_110:
                    retVal = DIAMOND_COST_110_COST_STR;
                    break;
                case MobileProductId.DIAMONDS_240:
                    retVal = DIAMOND_COST_240_COST_STR;
                    break;
                case MobileProductId.DIAMONDS_700:
                    retVal = DIAMOND_COST_700_COST_STR;
                    break;
                case MobileProductId.DIAMONDS_1500:
                    retVal = DIAMOND_COST_1500_COST_STR;
                    break;
                default:
                    Debug.LogError("Unhandled Product Id for GetCostStr: " + productId);
                    break;
            }
            return retVal;
        }
    }
}

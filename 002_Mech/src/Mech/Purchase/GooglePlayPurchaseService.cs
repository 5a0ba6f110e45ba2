using System.Linq;
using Mech.Analytics;
using Mech.Config;
using Mech.GameData;
using Mech.Network.Packets;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Unity;
using UnityEngine;
using Application = UnityEngine.Application;
using System;

namespace Mech.Purchase
{
    public class GooglePlayPurchaseService : PurchaseService, InitializeDependency
    {
        [Inject]
        private MechPopupService popupService;
        [Inject]
        private ClientConfigManager clientConfigManager;
        [Inject]
        private Connection connection;
        [Inject]
        private MonoBehaviourWrapper monoBehaviourWrapper;
        private bool canMakeInAppPurchases;
        private string noPurchasePermissionReason;
        private bool crashAfterPurchase = false;

        public void Initialize()
        {
            clientConfigManager.ExecuteWhenConfigIsLoaded(
                (clientConfig) =>
                {
#if UNITY_ANDROID
                    GoogleIAB.enableLogging(GameContainer.Config.BuildType == BuildType.DEV);
                    GoogleIAB.setAutoVerifySignatures(false);
                    GoogleIAB.init(clientConfig.Get<string>(ClientConfigKey.GOOGLE_IAB_KEY));

                    Debug.Log("Initialized GooglePlay Purchase Service!");

                    RegisterListeners();
#endif
                });
        }


        private void RegisterListeners()
        {
#if UNITY_ANDROID
            GoogleIABManager.billingSupportedEvent += OnBillingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
            GoogleIABManager.purchaseFailedEvent += OnFailedPurchase;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += OnPurchaseNeedsVerificationEvent;
            GoogleIABManager.queryInventorySucceededEvent += OnReceivedInventory;
            GoogleIABManager.queryInventoryFailedEvent += OnFailedReceivedInventory;
            GoogleIABManager.consumePurchaseSucceededEvent += OnSuccessConsumePurchase;
            monoBehaviourWrapper.OnApplicationQuitEvent += GoogleIAB.unbindService;
#endif
        }

# region Error Logging
		private void OnFailedReceivedInventory(string reason)
        {
            Debug.LogWarning("Failed to received MechPartsStorage: " + reason);
            noPurchasePermissionReason = reason;
            canMakeInAppPurchases = false;
        }
		
		private void OnBillingNotSupportedEvent(string reason)
        {
            Debug.Log("Google Billing is not supported because: " + reason);
            noPurchasePermissionReason = reason;
            canMakeInAppPurchases = false;
        }
#endregion


		private void OnBillingSupportedEvent()
        {
            Debug.Log("Google Billing is supported!");
            canMakeInAppPurchases = true;

			string[] skuList = new string[] {
				MobileProductIdUtil.AndroidDiamonds20PurchaseIdStr,
				MobileProductIdUtil.AndroidDiamonds110PurchaseIdStr,
				MobileProductIdUtil.AndroidDiamonds240PurchaseIdStr,
				MobileProductIdUtil.AndroidDiamonds700PurchaseIdStr,
				MobileProductIdUtil.AndroidDiamonds1500PurchaseIdStr
			};
			GoogleIAB.queryInventory(skuList);
        }

        private void OnReceivedInventory(System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> googleSkuInfos)
        {
            string[] productIdsToConsume = purchases.Select(purchase => purchase.productId).ToArray();
            if (productIdsToConsume.Length > 0)
            {
                Debug.Log("Found products that have not been consumed! Count: " + productIdsToConsume.Length);
                GoogleIAB.consumeProducts(productIdsToConsume);
            }

            foreach (var purchase in purchases)
            {
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) //Non-consumed purchasE
                {
                    Debug.Log("Attempting to continue purchase: " + purchase);
                    OnPurchaseNeedsVerificationEvent(purchase.originalJson, purchase.signature);
                }
                else
                {
                    Debug.Log("Attempting to continue consumption of purchasE: " + purchase);
                    GoogleIAB.consumeProduct(purchase.productId);
                }
			}
		}

        private void OnPurchaseNeedsVerificationEvent(string signedData, string signature)
        {
            Debug.Log("[Android Billing] Storekit Purchase Success - lets verify this thang!");
            if(crashAfterPurchase)
            {
                Application.Quit();
            }
            else
            {
                
                AnalyticsService.LogPurchaseStageInfo(MobileStoreTransactionState.NEEDS_VALIDATION);
                connection.SendPacket(new CM_GOOGLE_IAB_VERIFY_TRANSACTION()
                {
                    signedData = signedData,
                    signature = signature
                });
            }
        }

        void OnFailedPurchase(string reason)
        {
            Debug.Log("Failed to complete purchase: " + reason);
            AnalyticsService.LogPurchaseStageInfo(MobileStoreTransactionState.FAILED_BY_CANCELLATION);
        }

        [PacketListener]
        private void OnServerApprovedPurchaseResponse(SM_GOOGLE_IAB_TRANSACTION_RESPONSE packet)
        {
            Debug.Log("[Android Billing] On server approved purchase response: " + packet.productIdStr + " success: "
                + packet.verificationSuccess);
            if(packet.verificationSuccess)
            {
                AnalyticsService.LogPurchaseStageInfo(MobileStoreTransactionState.COMPLETED);
                var mobileProductId = MobileProductIdUtil.GetProductByIdStr(packet.productIdStr);
                AnalyticsService.LogPremiumCurrencyPurchase(mobileProductId.ToString(), "USD", MobileProductIdUtil.GetCostStr(mobileProductId));
                popupService.DisplayInformationPoup("Thank you! Your purchase has been approved and finalized!");
            }
            else
            {
                AnalyticsService.LogPurchaseStageInfo(MobileStoreTransactionState.FAILED_BY_INVALID_RECEIPT);
                popupService.DisplayErrorPopupController("An error occured confirming your purchase! Please try again.");
            }
#if UNITY_ANDROID
            GoogleIAB.consumeProduct(packet.productIdStr);
#endif
        }

        void OnSuccessConsumePurchase(GooglePurchase googlePurchase)
        {
            Debug.Log("Successfully consumed purchase: " + googlePurchase);
        }

        public override void RestoreCompletedTransactions()
        {
            throw new NotImplementedException();
        }

        public override void PurchaseItem(MobileProductId productIdStr)
        {
            base.PurchaseItem(productIdStr);
            if (canMakeInAppPurchases)
            {
                if(GameContainer.Config.BuildType == BuildType.DEV)
                {
                    popupService.DisplayConfirmationPopup("Test crash after purchase?", () =>
                    {
                        crashAfterPurchase = true;
                        GoogleIAB.purchaseProduct(productIdStr.GetIdStrByProductId());
                    }, () =>
                    {
                        GoogleIAB.purchaseProduct(productIdStr.GetIdStrByProductId());
                    });
                }
                else
                    GoogleIAB.purchaseProduct(productIdStr.GetIdStrByProductId());
            }
            else
            {
                popupService.DisplayErrorPopupController("You can't make purchases at this time: " + noPurchasePermissionReason);
            }
        }

        public override void SetRecordedTransactions(string[] recordedTransactionIds)
        {
            throw new NotImplementedException();
        }
    }
}

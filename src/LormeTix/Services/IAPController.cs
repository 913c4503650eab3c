/*
 * Sells in-app products through Unity IAP. InitializePurchasing registers eighteen product IDs and
 * starts asynchronous setup, and OnInitialized stores the controller and extension provider in
 * static fields that every other method checks first. BuyProduct looks up an ID, remembers the
 * caller's UnityStringEvent and starts a purchase, and the store answers later through
 * ProcessPurchase or OnPurchaseFailed. ProcessPurchase matches the ID, passes a fixed amount to
 * ServiceController.instance.Iron.SetMoney, logs a Firebase event, invokes the remembered event
 * with the ID and completes the transaction. Until initialization calls back, BuyProduct and
 * RestorePurchases only log and return.
 */
using System;
using LormeTix.Bridge;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// Carries the purchased product ID to listeners: BuyProduct receives one per purchase, and
/// ProcessPurchase invokes it with the definition ID string, such as "buyjakk".
/// </summary>
public class UnityStringEvent : UnityEvent<string>
{
    
}

namespace LormeTix.Services
{
    /// <summary>
    /// UnityPurchasing.Initialize registers this instance as the IStoreListener, so Unity IAP calls
    /// OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on it.
    /// </summary>
    public class IAPController : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so the store connection outlives this component and is shared by every
        /// IAPController; a later instance's Start sees it set and skips initialization.
        /// </summary>
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;
        private static Action<bool> OnPurchaseComplete;

        /// <summary>
        /// Starts as an empty event, so ProcessPurchase has something to invoke when a purchase
        /// arrives without a prior BuyProduct call, such as a restored one; each BuyProduct call
        /// overwrites it.
        /// </summary>
        private UnityStringEvent onPurchaseCompletedEvent = new UnityStringEvent();

        /// <summary>
        /// These are store product IDs, and the string values are what the catalogue and
        /// ProcessPurchase compare, so BUY_2DIAMONDS_OEPICARCHER is matched as "buy6gemepicarcher".
        /// </summary>
        public const string BUY_2DIAMONDS_OEPICARCHER = "buy6gemepicarcher";
        public const string BUY_10DIAMONDS_OEPICARCHER = "buy20gemepicarcher";
        public const string BUY_20DIAMONDS_OEPICARCHER = "buy50gemepicarcher";
        public const string BUY_100DIAMONDS_OEPICARCHER = "buy120gemepicarcher";
        public const string BUY_500DIAMONDS_OEPICARCHER = "buy400gemepicarcher";
        public const string BUY_1000DIAMONDS_OEPICARCHER = "buy1000gemepicarcher";
        
        public const string BUY_PACK_1_OEPICARCHER = "buypackepicarcher1";
        public const string BUY_PACK_2_OEPICARCHER = "buypackepicarcher2";
        public const string BUY_PACK_3_OEPICARCHER = "buypackepicarcher3";
        public const string BUY_PACK_4_OEPICARCHER = "buypackepicarcher4";
        
        /// <summary>
        /// These IDs are registered as NonConsumable, so the store treats each as owned once bought
        /// and can return it through restoration.
        /// </summary>
        public const string BUY_BEGIN_PACK = "buybeginpack";
        public const string BUY_ABO = "buyaboriginal";
        public const string BUY_ACTOR = "buyactor";
        public const string BUY_JUNGLE = "buyjungleman";
        public const string BUY_AZTEC = "buyaztecman";
        public const string BUY_FROSTFIRE = "buyfrosfireman";
        public const string BUY_DEVIL = "buydevilman";
        public const string BUY_JAKK = "buyjakk";

        /// <summary>
        /// Skips setup when a store controller already exists from an earlier instance;
        /// InitializePurchasing repeats the check through IsInitialized.
        /// </summary>
        private void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        /// <summary>
        /// Builds the product catalogue and hands it to UnityPurchasing.Initialize, which returns
        /// before the store answers, so IsInitialized stays false until OnInitialized runs. Calling
        /// it again after OnInitializeFailed starts a fresh attempt, since the static references
        /// are still null.
        /// </summary>
        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier, associating the general identifier

            builder.AddProduct(BUY_2DIAMONDS_OEPICARCHER, ProductType.Consumable);
            builder.AddProduct(BUY_10DIAMONDS_OEPICARCHER, ProductType.Consumable);
            builder.AddProduct(BUY_20DIAMONDS_OEPICARCHER, ProductType.Consumable);
            builder.AddProduct(BUY_100DIAMONDS_OEPICARCHER, ProductType.Consumable);
            builder.AddProduct(BUY_500DIAMONDS_OEPICARCHER, ProductType.Consumable);
            builder.AddProduct(BUY_1000DIAMONDS_OEPICARCHER, ProductType.Consumable);
            
            // The packs are registered as Consumable like the gem products, so each purchase is
            // completed and the same pack can be bought again.
            builder.AddProduct(BUY_PACK_1_OEPICARCHER, ProductType.Consumable);
            builder.AddProduct(BUY_PACK_2_OEPICARCHER, ProductType.Consumable);
            builder.AddProduct(BUY_PACK_3_OEPICARCHER, ProductType.Consumable);
            builder.AddProduct(BUY_PACK_4_OEPICARCHER, ProductType.Consumable);

            // Both branches register the same eight IDs with the same NonConsumable type, so the
            // catalogue is identical on Apple and other platforms.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                builder.AddProduct(BUY_BEGIN_PACK, ProductType.NonConsumable);
                builder.AddProduct(BUY_ABO, ProductType.NonConsumable);
                builder.AddProduct(BUY_ACTOR, ProductType.NonConsumable);
                builder.AddProduct(BUY_JUNGLE, ProductType.NonConsumable);
                builder.AddProduct(BUY_AZTEC, ProductType.NonConsumable);
                builder.AddProduct(BUY_FROSTFIRE, ProductType.NonConsumable);
                builder.AddProduct(BUY_DEVIL, ProductType.NonConsumable);
                builder.AddProduct(BUY_JAKK, ProductType.NonConsumable);
            }
            else
            {
                builder.AddProduct(BUY_BEGIN_PACK, ProductType.NonConsumable);
                builder.AddProduct(BUY_ABO, ProductType.NonConsumable);
                builder.AddProduct(BUY_ACTOR, ProductType.NonConsumable);
                builder.AddProduct(BUY_JUNGLE, ProductType.NonConsumable);
                builder.AddProduct(BUY_AZTEC, ProductType.NonConsumable);
                builder.AddProduct(BUY_FROSTFIRE, ProductType.NonConsumable);
                builder.AddProduct(BUY_DEVIL, ProductType.NonConsumable);
                builder.AddProduct(BUY_JAKK, ProductType.NonConsumable);
            }

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// OnInitialized assigns both references together, so they are either both null or both
        /// set; OnInitializeFailed leaves both null.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Starts a purchase only after initialization and only for a catalogue ID that the store
        /// reports as available. Otherwise it logs and returns without calling the store, so no
        /// result reaches ProcessPurchase or OnPurchaseFailed. Example:
        /// BuyProduct("buypackepicarcher2", e) leads ProcessPurchase to pass 19.99f to SetMoney,
        /// log the Firebase event and invoke e with "buypackepicarcher2".
        /// </summary>
        public void BuyProduct(string productId, UnityStringEvent onPurchaseCompletedEvent)
        {
            // Assigned before the checks, so even a call that never reaches the store replaces the
            // event; a null argument leaves ProcessPurchase invoking nothing.
            this.onPurchaseCompletedEvent = onPurchaseCompletedEvent;
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // WithID returns null for an ID that was not added to the builder, and the check
                // below turns that into a logged failure.
                Product product = m_StoreController.products.WithID(productId);

                // If the looked up product is found and avalible for purchase ...
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    // This call is asynchronous: the result arrives later through ProcessPurchase
                    // or OnPurchaseFailed, not as a return value here.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        /// <summary>
        /// Leaves the static references null, so IsInitialized stays false and later BuyProduct and
        /// RestorePurchases calls only log. Start runs once and does not retry, so a new attempt
        /// needs an explicit InitializePurchasing call.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Unity IAP calls this for every successful purchase, including non-consumables that
        /// RestorePurchases re-delivers on Apple platforms, so restored items also reach SetMoney,
        /// log a Firebase event and invoke the current onPurchaseCompletedEvent. The ID is compared
        /// ordinally against each constant in turn. The amount given to SetMoney is not unique
        /// (19.99f for three IDs, 99.99f for three, 7.99f for three), so only the invoked ID tells
        /// listeners which product was bought.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Sets BridgeController.instance.IsBuyProduct to true on the first processed purchase,
            // whatever the product ID; nothing here resets it.
            if(!BridgeController.instance.IsBuyProduct)
            {
                BridgeController.instance.IsBuyProduct = true;
            }
            //When Buy product success
            if (String.Equals(args.purchasedProduct.definition.id, BUY_2DIAMONDS_OEPICARCHER, StringComparison.Ordinal))
            {
                // Only this branch logs the PASS message; the other branches go straight to
                // SetMoney and the analytics event.
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                //SUCCESS
                ServiceController.instance.Iron.SetMoney(1.99f);
                // Logs a Firebase event named "purchase" whose parameter name is the product ID
                // and whose value is always 1.
                FirebaseAnalytics.LogEvent("purchase", BUY_2DIAMONDS_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_10DIAMONDS_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(4.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_10DIAMONDS_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_20DIAMONDS_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(9.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_20DIAMONDS_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_100DIAMONDS_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(19.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_100DIAMONDS_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_500DIAMONDS_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(49.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_500DIAMONDS_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_1000DIAMONDS_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(99.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_1000DIAMONDS_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_PACK_1_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(7.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_PACK_1_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_PACK_2_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(19.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_PACK_2_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_PACK_3_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(19.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_PACK_3_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_PACK_4_OEPICARCHER, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(99.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_PACK_4_OEPICARCHER, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_BEGIN_PACK, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(7.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_BEGIN_PACK, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_ABO, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(1.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_ABO, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_ACTOR, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(3.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_ACTOR, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_JUNGLE, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(4.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_JUNGLE, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_AZTEC, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(7.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_AZTEC, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_FROSTFIRE, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(29.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_FROSTFIRE, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_DEVIL, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(39.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_DEVIL, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, BUY_JAKK, StringComparison.Ordinal))
            {
                ServiceController.instance.Iron.SetMoney(99.99f);
                FirebaseAnalytics.LogEvent("purchase", BUY_JAKK, 1);
            }
            else
            {
                // An unrecognized ID skips SetMoney and analytics but still reaches the event
                // invocation and still returns Complete.
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

           

            // Runs after the product branch for every ID, so for a known product, listeners
            // receive the ID only after SetMoney has been called.
            if(onPurchaseCompletedEvent != null)
            {
                onPurchaseCompletedEvent.Invoke(args.purchasedProduct.definition.id);
            }
            // Complete tells Unity IAP the transaction is finished, so it is not delivered again
            // on the next launch and a consumable can be bought again.
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Only logs: the remembered onPurchaseCompletedEvent is not invoked, so callers get no
        /// callback when a purchase fails or is cancelled. The log shows storeSpecificId, which can
        /// differ from the definition ID that ProcessPurchase reports.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }
    }

}

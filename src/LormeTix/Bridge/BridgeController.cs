using LormeTix.Services;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.Bridge
{
    /// <summary>
    /// The game's one door to the outside services: store purchases go to IAPController, rewarded
    /// and interstitial ads to the ads service, and the starter pack offer to UIManager.
    /// </summary>
    public class BridgeController : MonoBehaviour
    {
        public static BridgeController instance;
        public IAPController iapController;

        /// <summary>
        /// Set once a store purchase has been paid (IAPController.ProcessPurchase).
        /// </summary>
        public bool IsBuyProduct { get; set; }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        /// <summary>
        /// Hands the purchase on to the store. onPurchaseCompleted hears the product id only when
        /// the purchase is paid; a failed purchase never calls it.
        /// </summary>
        public void PurchaseProduct(string sku, UnityStringEvent onPurchaseCompleted)
        {
            if (iapController == null)
            {
                iapController = FindObjectOfType<IAPController>();
            }
            iapController.BuyProduct(sku, onPurchaseCompleted);
        }

        /// <summary>
        /// Asks the ads service for a rewarded video. Returns whether one was shown; onSuccess runs
        /// when it was watched to the end, onFailed (when given) when it was not.
        /// </summary>
        public bool ShowRewardedAd(UnityEvent onSuccess, UnityEvent onFailed)
        {
            return ServiceController.instance.Iron.ShowRewardedVideo(
                () => { if (onSuccess != null) onSuccess.Invoke(); },
                () => { if (onFailed != null) onFailed.Invoke(); });
        }

        /// <summary>
        /// Shows an interstitial ad; onClosed (when given) runs once it has closed.
        /// </summary>
        public void ShowIntersitialAd(UnityEvent onClosed)
        {
            ServiceController.instance.Iron.ShowInterstitial(() =>
            {
                if (onClosed != null)
                {
                    onClosed.Invoke();
                }
            });
        }

        /// <summary>
        /// Opens the starter pack offer.
        /// </summary>
        public void ShowBeginPack()
        {
            UIManager.instance.PressedStarterPackBtnMainPanel();
        }
    }
}

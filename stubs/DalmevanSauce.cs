// Stand-in for the publisher's ads, analytics and in-app purchase SDK, which can't be had here:
// no ad network, A/B service or store is reached. Ads load at once and are logged when shown;
// events are logged; every purchase answers unpaid.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DalmevanSauceInternal
{
    public class AdUnits
    {
        public string BannerAdUnit { get; }
        public string InterstitialAdUnit { get; }
        public string RewardedVideoAdUnit { get; }

        public AdUnits(string bannerAdUnit, string interstitialAdUnit, string rewardedVideoAdUnit)
        {
            BannerAdUnit = bannerAdUnit;
            InterstitialAdUnit = interstitialAdUnit;
            RewardedVideoAdUnit = rewardedVideoAdUnit;
        }
    }

    /// <summary>An ad of one unit id: loaded from its creation until it is shown.</summary>
    public abstract class Ad
    {
        private readonly string adUnit;
        protected bool loaded = true;
        protected Ad(string adUnit) { this.adUnit = adUnit; }

        public void Show()
        {
            loaded = false;
            Debug.Log("Show " + GetType().Name + " " + adUnit);
        }
    }

    public class BannerAd : Ad
    {
        public BannerAd(string adUnit) : base(adUnit) { }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnit) : base(adUnit) { }
        public bool IsLoaded => loaded;
    }

    public class RewardedVideoAd : Ad
    {
        public RewardedVideoAd(string adUnit) : base(adUnit) { }
        public bool IsLoaded() => loaded;
    }
}

public interface IPurchaseDelegate
{
    void OnInitializeFailure(InitializationFailureReason reason);
    void OnPurchaseComplete(string productId);
    void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}

public static class DalmevanSauce
{
    /// <summary>The cohort that the A/B service would assign: none unless the example or a test sets one.</summary>
    public static string cohort;
    private static IPurchaseDelegate purchaseDelegate;

    /// <summary>There is no store here, so the delegate hears that initialisation failed.</summary>
    public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate)
    {
        DalmevanSauce.purchaseDelegate = purchaseDelegate;
        purchaseDelegate.OnInitializeFailure(InitializationFailureReason.PurchasingUnavailable);
    }

    public static string GetPlayerCohort() => cohort;

    public static void OnGameStarted() => Debug.Log("Game started");

    public static void OnGameFinished(bool levelComplete, float score) =>
        Debug.Log("Game finished: won " + levelComplete + ", score " + score);

    public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventData) =>
        Debug.Log("Custom event " + eventName + ": " + string.Join(", ", eventData.Select(e => e.Key + " = " + e.Value)));

    /// <summary>Always unpaid: the delegate hears a failure for the product.</summary>
    public static void Purchase(string productId) =>
        purchaseDelegate?.OnPurchaseFailure(productId, PurchaseFailureReason.PurchasingUnavailable);

    public static void RestorePurchases() => Debug.Log("Restore purchases: nothing to restore");

    public static void EnablePremium() => Debug.Log("Premium enabled");
}

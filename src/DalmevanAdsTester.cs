using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DalmevanSauceInternal;

/// <summary>
/// Simple script to generate a debug UI showing the ads of each ad network.
/// </summary>
public class DalmevanAdsTester : MonoBehaviour {
    [SerializeField]
    private Transform _adsContainer;

    [SerializeField]
    private NetworkAdsButtons _adsPrefab;

    [Tooltip("If not empty, only the listed ad networks will be tested")]
    [SerializeField]
    private string adNetworkDebugFilter;

    /// <summary>
    /// Keyed by network name; Dictionary.Add throws on a duplicate name, so each entry in the init
    /// methods must use a distinct key.
    /// </summary>
    private Dictionary<string, AdUnits> _testAdUnits;

    /// <summary>
    /// Each ad object maps to the button that shows it, so Update can recolour that button from the
    /// ad's state.
    /// </summary>
    private Dictionary<DalmevanSauceInternal.BannerAd, Button> _banners;
    private Dictionary<DalmevanSauceInternal.InterstitialAd, Button> _interstitials;
    private Dictionary<DalmevanSauceInternal.RewardedVideoAd, Button> _rewardedVideos;

    // Use this for initialization
    void Start() {
#if UNITY_IOS
        InitIosTestAdUnits();
#else
        InitAndroidTestAdUnits();
#endif
        InitNetworkAdsButtons();
    }

    // Update is called once per frame
    void Update() {
        // These run every frame but return early until Start has created the dictionaries.
        UpdateBanners();
        UpdateInterstitials();
        UpdateRewardedVideos();
    }

    private void UpdateRewardedVideos() {
        if (_rewardedVideos == null)
            return;

        foreach (var button in _rewardedVideos) {
            var img = button.Value.GetComponent<Image>();
            var ad = button.Key;

            // Null keys are never added in InitNetworkAdsButtons, so in practice only green
            // (loaded) or red (not loaded) appears.
            if (ad == null) {
                img.color = Color.white;
            } else if (ad.IsLoaded()) {
                img.color = Color.green;
            } else {
                img.color = Color.red;
            }
        }
    }

    private void UpdateInterstitials() {
        if (_interstitials == null)
            return;

        foreach (var button in _interstitials) {
            var img = button.Value.GetComponent<Image>();
            var ad = button.Key;

            if (ad == null) {
                img.color = Color.white;
            } else if (ad.IsLoaded) {
                img.color = Color.green;
            } else {
                img.color = Color.red;
            }
        }
    }

    private void UpdateBanners() {
        if (_banners == null)
            return;

        foreach (var button in _banners) {
            var img = button.Value.GetComponent<Image>();
            var ad = button.Key;

            // Banners expose no loaded state here, so any created banner shows yellow rather than
            // green or red.
            if (ad == null) {
                img.color = Color.red;
            } else {
                img.color = Color.yellow;
            }
        }
    }

    /// <summary>
    /// Collects the non-empty banner unit ids across all networks, in dictionary order; an empty
    /// string marks a network without banners.
    /// </summary>
    private string[] GetBanners() {
        List<string> ret = new List<string>();

        foreach (var man in _testAdUnits) {
            if (!man.Value.BannerAdUnit.Equals(string.Empty))
                ret.Add(man.Value.BannerAdUnit);
        }

        return ret.ToArray();
    }

    private string[] GetFullscreens() {
        List<string> ret = new List<string>();

        foreach (var man in _testAdUnits) {
            if (!man.Value.InterstitialAdUnit.Equals(string.Empty))
                ret.Add(man.Value.InterstitialAdUnit);
        }

        return ret.ToArray();
    }

    private string[] GetRewardedVideos() {
        List<string> ret = new List<string>();

        foreach (var man in _testAdUnits) {
            if (!man.Value.RewardedVideoAdUnit.Equals(string.Empty))
                ret.Add(man.Value.RewardedVideoAdUnit);
        }

        return ret.ToArray();
    }

    private void InitNetworkAdsButtons() {
        _banners = new Dictionary<DalmevanSauceInternal.BannerAd, Button>();
        _interstitials = new Dictionary<DalmevanSauceInternal.InterstitialAd, Button>();
        _rewardedVideos = new Dictionary<DalmevanSauceInternal.RewardedVideoAd, Button>();

        foreach (var manager in _testAdUnits) {
            // Filter types
            if (adNetworkDebugFilter != string.Empty && !adNetworkDebugFilter.Contains(manager.Key))
                continue;

            // One row of buttons per network that passes the filter, parented without keeping
            // world position so the container's layout places it.
            var go = Instantiate(_adsPrefab);
            go.transform.SetParent(_adsContainer, false);

            //Init banner/interstitial/rewarded video
            DalmevanSauceInternal.BannerAd banner = manager.Value.BannerAdUnit.Equals(string.Empty) ? null : new DalmevanSauceInternal.BannerAd(manager.Value.BannerAdUnit);
            // An empty unit id yields a null ad, which SetAds turns into a disabled button and
            // which is kept out of the colour dictionaries below.
            DalmevanSauceInternal.InterstitialAd inters = manager.Value.InterstitialAdUnit.Equals(string.Empty) ? null : new DalmevanSauceInternal.InterstitialAd(manager.Value.InterstitialAdUnit);
            DalmevanSauceInternal.RewardedVideoAd rv = manager.Value.RewardedVideoAdUnit.Equals(string.Empty) ? null : new DalmevanSauceInternal.RewardedVideoAd(manager.Value.RewardedVideoAdUnit);
            // SetAds is called before the ads are registered here, so each button already has its
            // click listener when colouring starts.
            go.SetAds(manager.Key, banner, inters, rv);

            if (banner != null) {
                // Only non-null ads are registered, since a Dictionary key cannot be null.
                _banners.Add(banner, go.GetBannerBtn());
            }

            if (inters != null) {
                _interstitials.Add(inters, go.GetFSBtn());
            }

            if (rv != null) {
                _rewardedVideos.Add(rv, go.GetRVBtn());
            }
        }
    }

    /// <summary>
    /// Entry order here is the order the rows appear in the container. string.Empty means the
    /// network has no unit for that format.
    /// </summary>
    private void InitAndroidTestAdUnits() {
        _testAdUnits = new Dictionary<string, AdUnits>();

        _testAdUnits.Add("AdMob",
            new AdUnits(
                "ANDROID_ADMOB_BANNER_AD_UNIT_ID",
                "ANDROID_ADMOB_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_ADMOB_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("AppLovin",
            new AdUnits(
                "ANDROID_APPLOVIN_BANNER_AD_UNIT_ID",
                "ANDROID_APPLOVIN_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_APPLOVIN_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("InMobi",
            new AdUnits(
                "ANDROID_INMOBI_BANNER_AD_UNIT_ID",
                "ANDROID_INMOBI_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_INMOBI_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("IronSource",
            new AdUnits(
                string.Empty,
                "ANDROID_IRONSOURCE_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_IRONSOURCE_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("MoPub",
            new AdUnits(
                "ANDROID_MOPUB_BANNER_AD_UNIT_ID",
                "ANDROID_MOPUB_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_MOPUB_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("UnityAds",
            new AdUnits(
                string.Empty,
                "ANDROID_UNITYADS_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_UNITYADS_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Vungle",
            new AdUnits(
                string.Empty,
                "ANDROID_VUNGLE_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_VUNGLE_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("AdColony",
            new AdUnits(
                string.Empty,
                "ANDROID_ADCOLONY_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_ADCOLONY_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Tapjoy",
            new AdUnits(
                string.Empty,
                "ANDROID_TAPJOY_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_TAPJOY_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Facebook",
            new AdUnits(
                string.Empty,
                "ANDROID_FACEBOOK_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_FACEBOOK_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Chartboost",
            new AdUnits(
                string.Empty,
                "ANDROID_CHARTBOOST_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_CHARTBOOST_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Leadbolt",
            new AdUnits(
                string.Empty,
                "ANDROID_LEADBOLT_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_LEADBOLT_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("MachineZone",
            new AdUnits(
                string.Empty,
                "ANDROID_MACHINEZONE_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_MACHINEZONE_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("AOL Millennial",
            new AdUnits(
                "ANDROID_AOLMILLENNIAL_BANNER_AD_UNIT_ID",
                "ANDROID_AOLMILLENNIAL_INTERSTITIAL_AD_UNIT_ID",
                string.Empty
            ));

        _testAdUnits.Add("Mobvista",
            new AdUnits(
                string.Empty,
                "ANDROID_MOBVISTA_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_MOBVISTA_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("MyTarget",
            new AdUnits(
                string.Empty,
                "ANDROID_MYTARGET_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_MYTARGET_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Smaato",
            new AdUnits(
                string.Empty,
                "ANDROID_SMAATO_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_SMAATO_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Fallback",
            new AdUnits(
                "ANDROID_FALLBACK_BANNER_AD_UNIT_ID",
                "ANDROID_FALLBACK_INTERSTITIAL_AD_UNIT_ID",
                "ANDROID_FALLBACK_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Ogury",
            new AdUnits(
                string.Empty,
                "ANDROID_OGURY_INTERSTITIAL_AD_UNIT_ID",
                string.Empty
            ));
    }

    /// <summary>
    /// Same layout as the Android table, but the set of networks and some key spellings differ,
    /// e.g. "Machine Zone" against "MachineZone", so one filter string may not match on both
    /// platforms.
    /// </summary>
    private void InitIosTestAdUnits() {
        _testAdUnits = new Dictionary<string, AdUnits>();

        _testAdUnits.Add("AdMob",
            new AdUnits(
                "IOS_ADMOB_BANNER_AD_UNIT_ID",
                "IOS_ADMOB_INTERSTITIAL_AD_UNIT_ID",
                "IOS_ADMOB_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("AppLovin",
            new AdUnits(
                "IOS_APPLOVIN_BANNER_AD_UNIT_ID",
                "IOS_APPLOVIN_INTERSTITIAL_AD_UNIT_ID",
                "IOS_APPLOVIN_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("InMobi",
            new AdUnits(
                "IOS_INMOBI_BANNER_AD_UNIT_ID",
                "IOS_INMOBI_INTERSTITIAL_AD_UNIT_ID",
                "IOS_INMOBI_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("IronSource",
            new AdUnits(
                string.Empty,
                "IOS_IRONSOURCE_INTERSTITIAL_AD_UNIT_ID",
                "IOS_IRONSOURCE_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("MoPub",
            new AdUnits(
                "IOS_MOPUB_BANNER_AD_UNIT_ID",
                "IOS_MOPUB_INTERSTITIAL_AD_UNIT_ID",
                "IOS_MOPUB_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("UnityAds",
            new AdUnits(
                string.Empty,
                "IOS_UNITYADS_INTERSTITIAL_AD_UNIT_ID",
                "IOS_UNITYADS_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Vungle",
            new AdUnits(
                string.Empty,
                "IOS_VUNGLE_INTERSTITIAL_AD_UNIT_ID",
                "IOS_VUNGLE_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("AdColony",
            new AdUnits(
                string.Empty,
                "IOS_ADCOLONY_INTERSTITIAL_AD_UNIT_ID",
                "IOS_ADCOLONY_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Tapjoy",
            new AdUnits(
                string.Empty,
                "IOS_TAPJOY_INTERSTITIAL_AD_UNIT_ID",
                "IOS_TAPJOY_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Facebook",
            new AdUnits(
                string.Empty,
                "IOS_FACEBOOK_INTERSTITIAL_AD_UNIT_ID",
                "IOS_FACEBOOK_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Chartboost",
            new AdUnits(
                string.Empty,
                "IOS_CHARTBOOST_INTERSTITIAL_AD_UNIT_ID",
                "IOS_CHARTBOOST_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Leadbolt",
            new AdUnits(
                string.Empty,
                "IOS_LEADBOLT_INTERSTITIAL_AD_UNIT_ID",
                "IOS_LEADBOLT_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Machine Zone",
            new AdUnits(
                string.Empty,
                "IOS_MACHINEZONE_INTERSTITIAL_AD_UNIT_ID",
                "IOS_MACHINEZONE_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("AOL Millennial",
            new AdUnits(
                "IOS_AOLMILLENNIAL_BANNER_AD_UNIT_ID",
                "IOS_AOLMILLENNIAL_INTERSTITIAL_AD_UNIT_ID",
                string.Empty
            ));

        _testAdUnits.Add("Mobvista",
            new AdUnits(
                string.Empty,
                "IOS_MOBVISTA_INTERSTITIAL_AD_UNIT_ID",
                "IOS_MOBVISTA_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("MyTarget",
            new AdUnits(
                string.Empty,
                "IOS_MYTARGET_INTERSTITIAL_AD_UNIT_ID",
                "IOS_MYTARGET_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Smaato",
            new AdUnits(
                string.Empty,
                "IOS_SMAATO_INTERSTITIAL_AD_UNIT_ID",
                "IOS_SMAATO_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("Fallback",
            new AdUnits(
                "IOS_FALLBACK_BANNER_AD_UNIT_ID",
                "IOS_FALLBACK_INTERSTITIAL_AD_UNIT_ID",
                "IOS_FALLBACK_REWARDED_AD_UNIT_ID"
            ));

        _testAdUnits.Add("AppOnboard",
            new AdUnits(
                string.Empty,
                "IOS_APPONBOARD_INTERSTITIAL_AD_UNIT_ID",
                "IOS_APPONBOARD_REWARDED_AD_UNIT_ID"
            ));
    }
}

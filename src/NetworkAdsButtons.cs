/*
 * Holds one network's name label and its banner, interstitial and rewarded-video buttons. SetAds
 * fills in the label and makes each button show its ad, disabling any button whose ad is null. The
 * getters expose the buttons so another script can recolour them.
 */
using UnityEngine;
using UnityEngine.UI;
using DalmevanSauceInternal;

/// <summary>
/// A MonoBehavior script to hold data and logic for buttons relating to a specific ad network.
/// </summary>
public class NetworkAdsButtons : MonoBehaviour {
    [SerializeField]
    private Text networkName;

    [SerializeField]
    private Button bannerBtn;

    [SerializeField]
    private Button fsBtn;

    [SerializeField]
    private Button rvBtn;

    public Button GetBannerBtn() {
        return bannerBtn;
    }

    public Button GetFSBtn() {
        return fsBtn;
    }

    public Button GetRVBtn() {
        return rvBtn;
    }

    public void SetAds(string name, DalmevanSauceInternal.BannerAd banner, DalmevanSauceInternal.InterstitialAd inters, DalmevanSauceInternal.RewardedVideoAd video) {
        networkName.text = name;

        // A null ad leaves its button non-interactable with no listener, while the label and the
        // other buttons are still set.
        if (banner == null) {
            bannerBtn.interactable = false;
        } else {
            // The lambda captures this row's banner, so each row's button shows its own network's
            // ad.
            bannerBtn.onClick.AddListener(() => {
                banner.Show();
            });
        }

        if (inters == null) {
            fsBtn.interactable = false;
        } else {
            fsBtn.onClick.AddListener(() => {
                inters.Show();
            });
        }

        if (video == null) {
            rvBtn.interactable = false;
        } else {
            rvBtn.onClick.AddListener(() => {
                video.Show();
            });
        }
    }
}

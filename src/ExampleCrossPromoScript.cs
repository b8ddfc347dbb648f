/*
 * Subscribes to the cross-promotion callbacks and then initialises the "BigSquare" format. When
 * initialisation completes, the promo is shown; the other handlers do nothing.
 */
using CrossPromo.Unity;
using CrossPromo.Unity.Models;
using UnityEngine;

public class ExampleCrossPromoScript : MonoBehaviour {
    void Start() {
        CrossPromotion.Instance.Callback.click += OnClick;
        CrossPromotion.Instance.Callback.error += OnError;
        CrossPromotion.Instance.Callback.shown += OnShown;
        CrossPromotion.Instance.Callback.downloadFinish += OnDownloadFinish;
        CrossPromotion.Instance.Callback.initComplete += OnInitComplete;

        // The handlers are attached before Init, so an initComplete raised during Init still
        // reaches OnInitComplete.
        CrossPromotion.Instance.Init("BigSquare");
    }

    static void OnInitComplete(string format) {
        CrossPromotion.Instance.Show();
    }

    static void OnShown(AssetModel asset) {}

    static void OnClick(AssetModel asset) {}

    static void OnDownloadFinish(AssetModel asset) {}

    static void OnError(string message) {}
}

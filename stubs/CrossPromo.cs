// Stand-in for the cross-promotion ad service, which can't be had here: nothing is downloaded;
// a blank placeholder asset of the format counts as downloaded, and showing it is logged.
using UnityEngine;
using CrossPromo.Unity.Models;

namespace CrossPromo.Unity.Models
{
    /// <summary>The promoted asset.</summary>
    public class AssetModel
    {
        public string format;
        public string id;
    }
}

namespace CrossPromo.Unity
{
    public class CrossPromoCallback
    {
        public event System.Action<AssetModel> click;
        public event System.Action<string> error;
        public event System.Action<AssetModel> shown;
        public event System.Action<AssetModel> downloadFinish;
        public event System.Action<string> initComplete;

        internal void Error(string message) => error?.Invoke(message);
        internal void Shown(AssetModel asset) => shown?.Invoke(asset);
        internal void DownloadFinish(AssetModel asset) => downloadFinish?.Invoke(asset);
        internal void InitComplete(string format) => initComplete?.Invoke(format);
    }

    public class CrossPromotion
    {
        private static CrossPromotion instance;
        public static CrossPromotion Instance => instance ?? (instance = new CrossPromotion());

        public CrossPromoCallback Callback { get; } = new CrossPromoCallback();
        private AssetModel asset;
        private bool containerReady;
        private bool showWanted;

        public void Init(string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                Callback.Error("Cross-promotion: no format");
                return;
            }
            asset = new AssetModel { format = format, id = format + "-placeholder" };
            Callback.DownloadFinish(asset);
            Callback.InitComplete(format);
        }

        /// <summary>Shows the asset once Init is done and the container is ready, in either order.</summary>
        public void Show()
        {
            if (asset == null)
            {
                Callback.Error("Cross-promotion: Show before Init");
                return;
            }
            showWanted = true;
            ShowWhenReady();
        }

        public void ContainerReady()
        {
            containerReady = true;
            ShowWhenReady();
        }

        private void ShowWhenReady()
        {
            if (!showWanted || !containerReady) return;
            showWanted = false;
            Debug.Log("Cross-promotion shown: " + asset.id);
            Callback.Shown(asset);
        }

        public void Hide()
        {
            containerReady = false;
            Debug.Log("Cross-promotion hidden");
        }
    }
}

/*
 * Callbacks for a cross-promotion listener: init complete with its format, shown, clicked, error
 * and download complete.
 */
using CrossPromo.Unity.Models;

public interface ICrossPromoDelegate
{
    void OnInitComplete(string format);

    void OnCrossPromoShown(AssetModel asset);

    void OnCrossPromoClick(AssetModel asset);

    void OnCrossPromoError(string errMessage);

    void OnDownloadComplete(AssetModel asset);
}

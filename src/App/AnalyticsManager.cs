/*
 * Sends GameAnalytics progression events under the name "game": a Start when play begins and a
 * Complete that carries the given score.
 */
using UnityEngine;

namespace App
{
    public class AnalyticsManager
    {
        public static void TrackGameStarted()
        {
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "game");
        }

        public static void TrackGameCompleted(int score)
        {
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "game", score);
        }
    }
}

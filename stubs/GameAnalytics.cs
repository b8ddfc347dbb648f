// Stand-in for the GameAnalytics SDK (not on NuGet): a progression event is logged, not sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log("GameAnalytics progression " + progressionStatus + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Debug.Log("GameAnalytics progression " + progressionStatus + " " + progression01 + " score " + score);
        }
    }
}

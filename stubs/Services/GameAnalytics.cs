// Stand-in for the game analytics SDK: initializing only prints a line.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("[GameAnalytics] initialized");
        }
    }
}

// Stand-in for the GameAnalytics SDK class (GameAnalyticsSDK.GameAnalytics): the analytics service is
// not rebuilt; what would be sent is printed.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("[analytics] initialized");
        public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log("[analytics] " + eventName + " " + eventValue);
    }
}

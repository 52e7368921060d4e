using UnityEngine;

namespace DinoSimPlayer
{
    /// <summary>
    /// The game's first scene: one root holding the persistent managers, kept across scene loads.
    /// </summary>
    public static class Managers
    {
        public static void Create()
        {
            GameObject root = Build.Object("Managers");
            root.AddComponent<GameDataHandler>();
            root.AddComponent<GlobalVaribales>();
            root.AddComponent<PluginManager>();
            root.AddComponent<ServerDataHandler>();
            root.AddComponent<InappPurchaseHandler>();
            root.AddComponent<GooglePlayGamesHandler>();
            root.AddComponent<FacebookHandler_CaltaVo>();
            root.AddComponent<AdmobHandler_CaltaVo>();
            root.AddComponent<AnalyticsHandler_CaltaVo>();
        }
    }
}

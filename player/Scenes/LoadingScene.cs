using UnityEngine;
using UnityEngine.UI;

namespace DinoSimPlayer
{
    /// <summary>
    /// The loading screen: a bar and a percentage while GlobalVaribales.NextSceneToLoad loads.
    /// </summary>
    public static class LoadingScene
    {
        public static void Create()
        {
            Canvas canvas = Build.Canvas("LoadingCanvas");
            Loading loading = canvas.gameObject.AddComponent<Loading>();
            loading.LoadingText = Build.Text("LoadingText", canvas.transform);
            loading.LoadingBar = Build.Image("LoadingBar", canvas.transform, Build.Sprite("LoadingBar"));
        }
    }
}

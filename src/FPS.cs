/*
 * Shows the average frame rate since startup, frame count divided by unscaled run time, centered
 * at the top of the screen.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperCenter;
        style.fontSize = h * 4 / 100;
        style.normal.textColor = Color.white;
        float fps = Time.frameCount / Time.unscaledTime;
        string text = string.Format("{0:0} fps", fps);
        GUI.Label(rect, text, style);
    }

}

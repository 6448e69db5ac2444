/*
 * Shows a smoothed frame time and frame rate in the top-left corner.
 */
using UnityEngine;
 
public class FPSDisplay : MonoBehaviour
{
   
    float deltaTime;
   
    void Update()
    {
        // Moves a tenth of the way toward each new frame time; using unscaled time keeps timeScale
        // changes out of it.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }
   
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
   
        GUIStyle style = new GUIStyle();
   
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Font size is 2% of screen height; for example, a height of 1080 gives 21.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}

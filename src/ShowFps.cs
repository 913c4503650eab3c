/*
 * Shows a yellow text label in the top-left corner giving a smoothed frame time in milliseconds
 * and the matching frames per second.
 */
using UnityEngine;

public class ShowFps : MonoBehaviour
{
    private float deltaTime;

    // Update is called once per frame
    void Update()
    {
        // Moves the stored frame time 10% toward this frame's real duration, e.g. 0.020 + (0.030 −
        // 0.020) × 0.1 = 0.021, which steadies the readout; the unscaled time ignores
        // Time.timeScale.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    private void OnGUI()
    {
        int w = Screen.width;
        int h = Screen.height;

        GUIStyle style = new GUIStyle();
        
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Font size and label height are 2% of screen height, using integer division, e.g. 1080 ×
        // 2 / 100 = 21.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = Color.yellow;
        float ms = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);
        GUI.Label(rect, text, style);
    }
}

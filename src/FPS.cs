/*
 * Sets the application frame-rate target to 30 in Start and draws an FPS label near the top-left
 * corner on every GUI pass.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
    public UIPanel panel;
    string fpsString;
    float accum = 0.0f;
    float frames = 0.0f;
    float updateInterval = 0.5f;
    float timeleft;
    float fps;
    

    void Start()
    {
        Application.targetFrameRate = 30;
        timeleft = updateInterval;
    }

    void Update() {
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0f, 30f, 300f, 100f), "FPS: " + fpsString);
    }
    
}

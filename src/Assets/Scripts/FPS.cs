/*
 * Shows the frame rate in a button at the top-left of the screen, refreshed every updateInterval
 * seconds (0.5 by default) from counters kept in static fields.
 */
using System;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour
{
    public float updateInterval;

    [NonSerialized]
    private static float accum;
    [NonSerialized]
    private static int frames;
    [NonSerialized]
    private static float timeleft;
    [NonSerialized]
    private static float FPSValue;

    public FPS()
    {
        updateInterval = 0.5f;
    }

    public virtual void OnGUI()
    {
        GUI.Button(new Rect(10f, 10f, 80f, 20f), "FPS: " + FPSValue.ToString("##0.00"));
    }

    public virtual void Start()
    {
        timeleft = updateInterval;
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        frames++;
        if (timeleft <= 0f)
        {
            // The readout averages per-frame rates, each scaled by Time.timeScale, instead of
            // dividing frames by elapsed time: two frames at 60 and 30 fps give 45.
            FPSValue = accum / frames;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}

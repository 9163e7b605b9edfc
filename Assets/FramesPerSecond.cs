using UnityEngine;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour {
    public float updateInterval = 0.5F;
     
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
 
    public virtual void Start()
    {
        // Without a GUIText the component disables itself, so Update never runs.
        if( !guiText )
        {
            print ("FramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval; 
    }
 
    public virtual void Update()
    {
        timeleft -= Time.deltaTime;

        // Sums each frame's instantaneous FPS and shows their mean. For frames of 0.02 s and 0.04
        // s, that is (50+25)/2 = 37.5.
        accum += Time.timeScale/Time.deltaTime;
        frames=frames+1;
 
        if( timeleft <= 0.0 )
        {			
            // display two fractional digits (f2 format)
            guiText.text = "" + (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}

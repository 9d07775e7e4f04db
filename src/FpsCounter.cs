/*
 * Measures frames per second with an endless coroutine started in Start. Every frequency seconds
 * it divides the frames counted by the real time elapsed and rounds the result into FramesPerSec.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUIText))]
public class FpsCounter : MonoBehaviour
{
    public float frequency = 0.5f;

    public int FramesPerSec { get; protected set; }

    void Start()
    {
        StartCoroutine(FPS());
    }

    private IEnumerator FPS()
    {
        for (;;)
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            // Real time is unaffected by Time.timeScale. For example, 31 frames over 0.5 s gives
            // 62.
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
        }
    }
}

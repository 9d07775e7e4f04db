/*
 * Takes a screenshot when K is pressed or TakeHiResShot is called. LateUpdate only sets a flag,
 * and OnPostRender consumes it after the camera has rendered, capturing at five times the screen
 * resolution.
 */
using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
    private bool takeHiResShot;
    public int resHeight = 0xce4;
    public int resWidth = 0x9f6;

    private void LateUpdate()
    {
        if (Input.GetKeyDown("k"))
        {
            this.takeHiResShot = true;
        }
    }

    private void OnPostRender()
    {
        if (this.takeHiResShot)
        {
            Application.CaptureScreenshot("d:\\screenshot.png", 5);
            this.takeHiResShot = false;
        }
    }

    public static string ScreenShotName(int width, int height)
    {
        return string.Format("d:\\screenshot.png", new object[0]);
    }

    public void TakeHiResShot()
    {
        this.takeHiResShot = true;
    }
}

/*
 * Renders a tiled high-resolution screenshot of the main camera. The capture key sets
 * takeScreenshot, and Update then starts TakeLargeScreenshot unless a capture is already running.
 * The coroutine freezes time, splits the near-plane view into scale×scale off-center frusta and
 * saves one PNG per tile per frame. Escape toggles a GUI for the folder names. Start must run
 * first so that camera is set.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class LargeScreenshot : MonoBehaviour
{
    private Camera camera;
    [SerializeField]
    private KeyCode m_CaptureKey = KeyCode.Space;
    [SerializeField]
    private string m_DirName = "Screenshots";
    private bool m_EnableGUI;
    private static string m_FolderSeperator = "/";
    [SerializeField]
    private string m_SubDirName = "1";
    private float timeScaleReset = 1f;
    public bool takeScreenshot;
    private bool takingScreenshot;

    private float bottom;
    public int scale = 1;
    private float left;
    private float right;
    private float top;
    public int y = 1;
    private float w;
    private float h;

    private void LimitsFromCameraProjectionMatrix()
    {
        Matrix4x4 projectionMatrix = this.camera.projectionMatrix;
        // The near-plane width and height are recovered from the projection matrix: m00 =
        // 2n/width, so width = 2n/m00. For example, near 0.3 and m00 1.5 give w 0.4.
        this.w = (2f * this.camera.nearClipPlane) / projectionMatrix.m00;
        this.h = (2f * this.camera.nearClipPlane) / projectionMatrix.m11;
    }

    private void OnGUI()
    {
        if (this.m_EnableGUI)
        {
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.BeginHorizontal(new GUILayoutOption[] { GUILayout.MinWidth(200f) });
            GUILayout.Label("Folder :", new GUILayoutOption[0]);
            this.m_DirName = GUILayout.TextField(this.m_DirName, new GUILayoutOption[0]);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal(new GUILayoutOption[] { GUILayout.MinWidth(200f) });
            GUILayout.Label("Sub-Directory name :", new GUILayoutOption[0]);
            this.m_SubDirName = GUILayout.TextField(this.m_SubDirName, new GUILayoutOption[0]);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
    }

    /// <summary>
    /// Builds an off-center perspective matrix from near-plane bounds, so a tile's window need not
    /// be centered on the view axis.
    /// </summary>
    private Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
    {
        float x = ((2f * near) / (right - left));
        float y = ((2f * near) / (top - bottom));
        float a = ((right + left) / (right - left));
        float b = ((top + bottom) / (top - bottom));
        float c = -(far + near) / (far - near);
        float d = -(2f * far * near) / (far - near);
        float e = -1f;
        Matrix4x4 m = Matrix4x4.zero;
        m[0, 0] = x;
        m[0, 1] = 0f;
        m[0, 2] = a;
        m[0, 3] = 0f;
        m[1, 0] = 0f;
        m[1, 1] = y;
        m[1, 2] = b;
        m[1, 3] = 0f;
        m[2, 0] = 0f;
        m[2, 1] = 0f;
        m[2, 2] = c;
        m[2, 3] = d;
        m[3, 0] = 0f;
        m[3, 1] = 0f;
        m[3, 2] = e;
        m[3, 3] = 0f;
        return m;
    }

    private void Start()
    {
        this.camera = Camera.main;
    }

    private IEnumerator TakeLargeScreenshot()
    {
        this.takingScreenshot = true;
        this.LimitsFromCameraProjectionMatrix();
        var camera = this.camera;
        this.timeScaleReset = Time.timeScale;
        // Time is frozen so that every tile shows the same moment; the previous scale is restored
        // after the loop.
        Time.timeScale = 0f;

        var x = 0;
        var y = 0;
        var index = 0;
        // Scale 1 gives a single tile whose bounds match the camera's own symmetric frustum.
        var tileCount = this.scale * this.scale;
        var screenshotFolderName = Application.dataPath + m_FolderSeperator + m_DirName + m_FolderSeperator + m_SubDirName + m_FolderSeperator;
        if (!Directory.Exists(screenshotFolderName))
        {
            Directory.CreateDirectory(screenshotFolderName);
        }
        while (index < tileCount)
        {
            try
            {
                // Column x spans w/scale starting from the left edge at -w/2. For example, w 0.4,
                // scale 2 and x 1 give left 0 and right 0.2.
                this.left = ((x * this.w) / this.scale) - (this.w / 2f);
                this.right = this.left + (this.w / this.scale);
                this.bottom = ((y * this.h) / this.scale) - (this.h / 2f);
                this.top = this.bottom + (this.h / this.scale);

                camera.projectionMatrix = this.PerspectiveOffCenter(this.left, this.right, this.bottom, this.top, camera.nearClipPlane, camera.farClipPlane);

                Debug.Log("Savign to path : " + screenshotFolderName + "screenshot_" + x + "_" + y + ".png");
                Application.CaptureScreenshot(screenshotFolderName + "screenshot_" + x + "_" + y + ".png");

                // Tiles advance left to right, then row by row upward, and files are named by
                // column and row.
                x++;
                if (x >= this.scale)
                {
                    x = 0;
                    y++;
                }
                index++;
            }
            catch (Exception e)
            {
                Debug.LogWarning("LargeScreenshot::TakeLargeScreenshot, Exception Occured : " + e.Message);
            }
            // Waiting one frame per tile lets each capture happen before the next tile's matrix
            // replaces the current one.
            yield return 0;
        }
        // reset camera
        camera.ResetProjectionMatrix();
        Time.timeScale = this.timeScaleReset;
        this.takingScreenshot = false;
        yield return 0;
    }

    private void Update()
    {
        if (this.takeScreenshot)
        {
            if (!this.takingScreenshot)
            {
                // The takingScreenshot guard keeps a second request from starting another
                // coroutine while one is changing the projection matrix; the request is cleared
                // either way.
                this.StartCoroutine("TakeLargeScreenshot");
            }
            this.takeScreenshot = false;
        }
        if (Input.GetKeyUp(this.m_CaptureKey))
        {
            print("space key was pressed");
            this.takeScreenshot = true;
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.m_EnableGUI = !this.m_EnableGUI;
        }
    }
}

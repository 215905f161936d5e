/*
 * Sets the application up at start: it records the platform in the static isMobile and isRetina
 * flags that the input code reads, toggles groups of scene objects per platform and applies
 * mobile-only settings. Start takes the first matching branch in the order mobile, WebGL, Windows
 * player, macOS player, editor, so the editor list applies only when no player branch matched.
 * Update quits on Escape, and the static instance points at the last Init whose Start has run.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Init : MonoBehaviour
{
    public static Init instance = null;
    public static bool isRetina = false;
    /// <summary>
    /// Stays false until Start runs on a mobile platform; InputManager and InputPanel choose their
    /// touch or mouse path from it.
    /// </summary>
    public static bool isMobile = false;

    public GvrViewer gvrviewer;
    public GameObject mainscene;
    public GameObject projekteliste;
    public GameObject projektepreview;
    public GameObject vrcamera;
    public GameObject noGyroWarningcamera;
    public GameObject[] activateAtStart;
    public GameObject[] deactivateAtStart;
    public GameObject[] activateIfMobile;
    public GameObject[] deactivateIfMobile;
    public GameObject[] activateIfWebGL;
    public GameObject[] deactivateIfWebGL;
    public GameObject[] activateIfDesktop;
    public GameObject[] deactivateIfDesktop;
    public GameObject[] activateIfEditor;
    public bool iOS;
    public string dataPath;
    public bool simulateMobile;

    public Text textRAM;

    int _windows;

    DateTime _time;

    // Use this for initialization
    void Start()
    {
        Resources.UnloadUnusedAssets();
        instance = this;
        // Runs before any object list is processed, so textRAM must be assigned or Start stops
        // here with an exception.
        GetSystemInfo();
        foreach (var v in activateAtStart)
        {
            v.SetActive(true);
        }
        foreach (var v in deactivateAtStart)
        {
            v.SetActive(false);
        }
        
        // On mobile this caps the frame rate at 30, marks screens at least 1536 px wide as retina,
        // scales the UI drag threshold to the screen and swaps the VR camera for the warning
        // camera when there is no gyroscope.
        if(Application.isMobilePlatform)
        {
            Application.targetFrameRate = 30;
            isMobile = true;
            if(Screen.width >= 1536 || Screen.width >= 2048)
            {
                isRetina = true;
            }
            else
            {
                isRetina = false;
            }
            foreach (var v in deactivateIfMobile)
            {
                v.SetActive(false);
            }
            foreach (var v in activateIfMobile)
            {
                v.SetActive(true);
            }
            SetDragThreshold();
            if(!SystemInfo.supportsGyroscope)
            {
                noGyroWarningcamera.SetActive(true);
                vrcamera.SetActive(false);
            }
        }
        else if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            foreach (var v in deactivateIfWebGL)
            {
                v.SetActive(false);
            }
            foreach (var v in activateIfWebGL)
            {
                v.SetActive(true);
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            print("DESKTOP!");
            // dataPath is set only by the two desktop player branches, to the folder above
            // Application.dataPath.
            dataPath = Application.dataPath + "/../";
            foreach (var v in activateIfDesktop)
            {
                v.SetActive(true);
            }
            foreach (var v in deactivateIfDesktop)
            {
                v.SetActive(false);
            }
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            dataPath = Application.dataPath + "/../";
            foreach (var v in activateIfDesktop)
            {
                v.SetActive(true);
            }
            foreach (var v in deactivateIfDesktop)
            {
                v.SetActive(false);
            }
        }
        else if (Application.isEditor)
        {
            foreach (var v in activateIfEditor)
            {
                v.SetActive(true);
            }
        }
    }

    public void EnableMainscene(bool enable)
    {
        mainscene.SetActive(enable);
    }

    // Update is called once per frame
    void Update()
    {
        // Application.Quit has no effect in the editor.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void SetDragThreshold()
    {
        // 1.5% of the longer screen side in pixels. For example, 1920 × 0.015 =
        // 28.8, which truncates to a 28 px drag threshold.
        int longerScreenside = (Screen.width > Screen.height) ? Screen.width : Screen.height;
        EventSystem.current.pixelDragThreshold = (int)(0.015f * longerScreenside);
    }

    void GetSystemInfo()
    {
        // graphicsMemorySize is in megabytes, so 4096 shows as 4.00 GB.
        textRAM.text = (SystemInfo.graphicsMemorySize / 1024f).ToString("F2") + " GB";
    }


}

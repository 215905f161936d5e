/*
 * Turns mouse input into per-frame drag deltas and scroll flags that other scripts read through
 * static fields. Each frame it records the UI object selected at a left press. Drags count only
 * when no UI object is selected or its name contains "Steuerbutton ": a left drag is rotating and
 * a middle drag is panning. Both write xDist and yDist as fractions of screen width and height
 * moved since the previous frame, and zero them on release. zooming is true only in frames where
 * the scroll delta changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Inputmaster : MonoBehaviour
{

    public static bool rotating;
    public static bool rotatingbySecondFinger;
    public static bool panning;
    public static bool zooming;
    public static bool panOrZoom;

    public static float xDist;
    public static float yDist;
    public static float zoomdelta;
    public static float addX;
    public static float addY;
    float xDist1;
    float yDist1;

    Vector2 startpos0;
    Vector2 startpos1;
    Vector2 startCenter;
    Vector2 oldCenter;
    float zoomStartDistance;
    float oldZoom;

    float dist, oldDist;

    /// <summary>
    /// The larger of screen width and height, set once in Start.
    /// </summary>
    float longerScreenside;

    public Text debugtext;

    /// <summary>
    /// The UI object selected at the last left press; it is cleared on release.
    /// </summary>
    public static GameObject uiActive;

    void Start()
    {
        longerScreenside = Screen.width > Screen.height ? Screen.width : Screen.height;
    }
    void Update()
    {


        if (uiActive && debugtext)
        {
            debugtext.text = uiActive.name;
        }
        if (Input.GetMouseButtonDown(0))
        {
           // EventSystem.current must exist here.
           uiActive = EventSystem.current.currentSelectedGameObject;
        }
        if (Input.GetMouseButtonUp(0))
        {
            uiActive = null;
        }
        

        if (!uiActive || (uiActive.name.Contains("Steuerbutton ")))
        {
           

            if (Input.GetMouseButtonDown(0))
            {
                startpos0 = Input.mousePosition;
                rotating = true;
            }
            if (rotating)
            {

                // Example: on a screen 1000 pixels wide, moving 50 pixels right since the last
                // frame gives xDist = -0.05.
                xDist = (startpos0.x - Input.mousePosition.x) / Screen.width;
                yDist = (startpos0.y - Input.mousePosition.y) / Screen.height;


                // Resetting the start each frame makes the next delta per-frame, not the total
                // since the press.
                startpos0 = Input.mousePosition;

                // Release is checked after the delta, so the release frame's delta is computed and
                // then zeroed.
                if (Input.GetMouseButtonUp(0))
                {
                    rotating = false;
                    xDist = 0;
                    yDist = 0;
                }
            }

            zooming = false;
            // The scroll delta is compared with the last stored value, so deltas 1, 1, 0 give
            // zooming true, false, true.
            if (zoomdelta != Input.mouseScrollDelta.y)
            {
                zoomdelta = Input.mouseScrollDelta.y;
                zooming = true;
            }


            if (Input.GetMouseButtonDown(2))
            {
                startpos0 = Input.mousePosition;
                panning = true;
            }

            if (panning)
            {

                xDist = (startpos0.x - Input.mousePosition.x) / Screen.width;
                yDist = (startpos0.y - Input.mousePosition.y) / Screen.height;

                startpos0 = Input.mousePosition;

                if (Input.GetMouseButtonUp(2))
                {
                    panning = false;
                    xDist = 0;
                    yDist = 0;
                }
            }



        }

    }


    public Vector2 center(Vector2 p1, Vector2 p2)
    {
        // Midpoint of two points, e.g. (0,0) and (4,2) give (2,1).
        return p1 + 0.5f * (p2 - p1);
    }

    public void AddX(float newDist)
    {
        addX = newDist;
    }
    public void AddY(float newDist)
    {
        addY = newDist;
    }

}

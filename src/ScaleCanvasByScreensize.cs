/*
 * At Start it derives the screen's physical width from its DPI. On mobile devices wider than 11 cm
 * it sets the canvas scaler's reference resolution to 2560×1440. dpiInfo shows the figures when
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleCanvasByScreensize : MonoBehaviour {

    public CanvasScaler canvasscaler;
    public float widthInInches;
    public float widthInCm;
    public float scalefactor;
    public float screenDpi;
    public Text dpiInfo;

    void Start()
    {
        screenDpi = Screen.dpi;
       widthInInches = Screen.width / screenDpi;
        // Example: 1080 pixels at 400 dpi is 2.7 inches, or 6.858 cm, so the scale stays as it
        // was.
        widthInCm = ((Screen.width / screenDpi) * 2.54f);
        if (dpiInfo)
        {
            dpiInfo.text = "DPI: " + screenDpi + "\nBreite in cm: " + widthInCm.ToString();
        }
        if (Application.isMobilePlatform)
        {

            if (widthInCm > 11)
            {
                SetScale();
            }
           
        }
      
    
    }
    void SetScale()
    {
        canvasscaler.referenceResolution = new Vector2(2560, 1440);
        
    }

    
}

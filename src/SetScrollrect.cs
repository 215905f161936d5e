/*
 * Every frame sets recttransform's height from the screen height: in landscape the height minus
 * 360, clamped to 0–10000, otherwise the height minus 1200. In the editor, landscape means wider
 * than tall; on devices it means LandscapeLeft or LandscapeRight.
 */
using UnityEngine;

public class SetScrollrect : MonoBehaviour {
    public RectTransform recttransform;

	
	
	void Update () {
        if (Application.isEditor)
        {
            if (Screen.height < Screen.width)
            {
                // Example: a screen 1080 pixels tall gives 720.
                recttransform.sizeDelta = new Vector2(recttransform.sizeDelta.x, Mathf.Clamp(Screen.height - 360, 0, 10000)); //size height of this rectTransform
            }
            else
            {
                recttransform.sizeDelta = new Vector2(recttransform.sizeDelta.x, Screen.height - 1200);
            }
        }
        
        else if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            recttransform.sizeDelta = new Vector2(recttransform.sizeDelta.x, Mathf.Clamp(Screen.height - 360,0, 10000)); //size height of this rectTransform
        }
        else
        {
            // This height isn't clamped, so a screen under 1200 pixels tall gives a negative
            // value. Orientations such as FaceUp or Unknown also land here.
            recttransform.sizeDelta = new Vector2(recttransform.sizeDelta.x, Screen.height - 1200);
        }

    }
}

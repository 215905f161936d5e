using UnityEngine;
using UnityEngine.UI;

public class SetAnchor : MonoBehaviour {
    public RectTransform rectTransform;
    public float aspectRatio;
    public bool ipad;
    bool lastIpad;

    [Space(10)]
    public Vector2 anchorMin;
    public Vector2 anchorMax;
    public Vector2 offSetMin;
    public Vector2 offsetMax; //anchor and sizes of normal devices
    [Space(10)]
    public Vector2 anchorMinPad;
    public Vector2 anchorMaxPad;
    public Vector2 offSetMinPad;
    public Vector2 offsetMaxPad; //anchor and sizes of ipad

    void Start () {
        SetRectTrans();
    }
	
	
	void Update () {

        if (Application.isMobilePlatform)
        {
            SetRectTrans();
        }
	}



    void SetRectTrans()
    {
        aspectRatio = (float)Screen.width / Screen.height;
        // True only near a 3:4 portrait ratio, e.g. 1536x2048 gives 0.75. The landscape 1.33 does
        // not match.
        ipad = Mathf.Abs(aspectRatio  - 0.75f) < 0.03f;
        
        // Anchors are applied only when the detected layout changes. lastIpad starts false, so on a
        // non-pad screen the scene values stay until the pad layout has been used once.
        if(lastIpad != ipad)
        {
            lastIpad = ipad;
        }
        else
        {
            return;
        }

        print("Setting Anchors");
        
        if (ipad)
        {           
            rectTransform.anchorMin = anchorMinPad;
            rectTransform.anchorMax = anchorMaxPad;
            rectTransform.offsetMin = offSetMinPad;
            rectTransform.offsetMax = offsetMaxPad;
        }
        else
        {          
            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;
            rectTransform.offsetMin = offSetMin;
            rectTransform.offsetMax = offsetMax;
        }

    }
}

/*
 * Every frame sets recttransform's height to the sum of the active children's heights, each plus
 * abstand. It adds optional's height when optional's Text is enabled, plus one closing abstand.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScrollrect1 : MonoBehaviour {
    public RectTransform recttransform;
    public RectTransform[] children;
    public RectTransform optional;
    public bool addAbstandToOptional;

    public int abstand = 20;
	
	void Update () {

        float childHeight = 0;
        foreach (RectTransform child in children)
        {
            if (child.gameObject.activeInHierarchy)
            {
                // Example: active children 100 and 80 tall with abstand 20 sum to 240; with no
                // optional the height becomes 260.
                childHeight += child.sizeDelta.y;
                childHeight += abstand; //gap between
            }
        }

        if (optional)
        {
            // optional must carry a Text component. abstand is added after it only when
            // addAbstandToOptional is set.
            if(optional.GetComponent<Text>().enabled == true)
            {
                if (addAbstandToOptional)
                {
                    childHeight += optional.sizeDelta.y + abstand;
                }
                else
                {
                    childHeight += optional.sizeDelta.y;
                }            
            }
        }
             
        recttransform.sizeDelta = new Vector2(recttransform.sizeDelta.x, childHeight + abstand);//size height of this rectTransform
	   

    }
}

/*
 * Every frame stacks the active children from the top down, with abstand between them, and resizes
 * recttransform to fit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyContentSizeFitter : MonoBehaviour {
    public RectTransform recttransform;
    public List<RectTransform> children = new List<RectTransform>();

    public int abstand = 20;

	private void Update () {

        float cumulativeHeight = 0;
	    for (int i = 0; i < children.Count; i++)
        {
            if (children[i].gameObject.activeInHierarchy)
            {
                children[i].anchoredPosition = new Vector2(children[i].anchoredPosition.x, cumulativeHeight);
                // Example: active heights 100 and 50 with abstand 20 are placed at y 0 and -120.
                // The total ends at -190, so the container height becomes 170.
                cumulativeHeight -= children[i].sizeDelta.y + abstand;
            }
        }

        recttransform.sizeDelta = new Vector2(recttransform.sizeDelta.x, -cumulativeHeight - abstand);
	}
	
    public void RollOut(bool rollout)
    {
        // The loop starts at 1, so the first child stays visible whatever rollout is.
        for (int i = 1; i < children.Count; i++)
        {

            children[i].gameObject.SetActive(rollout);
        }
    }
}

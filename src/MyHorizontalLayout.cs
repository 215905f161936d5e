/*
 * Every frame sets the layout group's spacing so the children's widths plus the gaps fill the
 * rect's width exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyHorizontalLayout : MonoBehaviour {
    public float currentRectWidth;
    public RectTransform rectTransform;
    public float space;
    public HorizontalLayoutGroup horizontalLayoutGroup;
    public List<RectTransform> children = new List<RectTransform>();



    private void Update() {

     
        currentRectWidth = rectTransform.rect.width;

        var cumulativeWidth = 0f;
        foreach (RectTransform item in children)
        {
            cumulativeWidth += item.rect.width;
        }
        // Example: a width of 500 with three children 100 wide gives (500-300)/2 = 100 spacing.
        space = (currentRectWidth -cumulativeWidth) / (children.Count -1);
        horizontalLayoutGroup.spacing = space;
       
    }
}

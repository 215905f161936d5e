/*
 * Moves rectTransform off screen to the left by amountInPixels, or back again. Both states keep
 * the top edge 240 pixels below its anchor.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveGUIOut : MonoBehaviour {
    public RectTransform rectTransform;
    public int amountInPixels = 1500;


    public void Move(bool outwards)
    {
        if (outwards)
        {
            // Example: the default 1500 gives offsetMin (-1500,0) and offsetMax (-1500,-240), so
            // the width stays the same.
            rectTransform.offsetMin = new Vector2(-amountInPixels, 0);
            rectTransform.offsetMax = new Vector2(-amountInPixels, -240);
        }
        else
        {
            rectTransform.offsetMin = new Vector2(0, 0);
            rectTransform.offsetMax = new Vector2(0, -240);
        }
    }
}

/*
 * Sets scrollRect's vertical scrollbar value; pressing Space moves it to 1, the top for the
 * default bottom-to-top direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScrollviewToPosition : MonoBehaviour {
    public ScrollRect scrollRect;
    	
	void Update () {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            SetPosition(1.0f);
        }

	}

    public void SetPosition(float newPosition)
    {
        // Requires scrollRect to have a vertical scrollbar assigned.
        scrollRect.verticalScrollbar.value = newPosition;
    }

}

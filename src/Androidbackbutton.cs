/*
 * Lets the Escape key, which Unity also reports for the Android back button, either click the
 * linked Button or run a separate event list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Androidbackbutton : MonoBehaviour
{
    public Button button;
    public UnityEvent actionlist;
    public bool triggerButtonsEvents=true;
 
    private void Update()
    {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
            // With triggerButtonsEvents on, the Button's own onClick listeners run; otherwise only
            // actionlist does.
            if(triggerButtonsEvents)
                button.onClick.Invoke();
            else
                actionlist.Invoke();

        }
    }
    public void CallButtonsEvents()
    {
        button.onClick.Invoke();
    }
}

/*
 * Gates a download on network reachability. CheckDownload shows a German warning and stops when
 * the device is offline; otherwise it hides the warning and invokes the configured UnityEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonDownload : MonoBehaviour
{
    public UnityEvent InvokeWhenConnectionOK;
    public Text warnung;
    /// <summary>
    /// If set before CheckDownload, the reachability test is skipped. InvokeDownload clears it
    /// again, so each bypass covers one download.
    /// </summary>
    public bool connectionChecked=false;
    public void CheckDownload()
    {
        if (!connectionChecked)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                warnung.enabled = true;
                warnung.text = "Keine Internetverbindung verfügbar! \nDownload nicht möglich.\n ";
                connectionChecked = false;
            }
            else
            {
                warnung.enabled = false;
                warnung.text = string.Empty;
                InvokeDownload();
            }
        }
        else
        {
            InvokeDownload();
        }
        
    }

    public void InvokeDownload()
    {
        warnung.enabled = false;
        warnung.text = string.Empty;
        InvokeWhenConnectionOK.Invoke();
        connectionChecked = false;
    }

}

using UnityEngine;

/// <summary>
/// The preview of the project entered from the list. Its code is the current one for the feedback mail and the
/// screenshot upload.
/// </summary>
public class ProjektPreview : MonoBehaviour
{
    public static string currentCode = string.Empty;

    /// <summary>
    /// Called by a list entry's enter button with that entry.
    /// </summary>
    public void OpenPreview(FillPreviewTexte projekt)
    {
        currentCode = projekt.privivexOne.code;
        Screenshot.mdlLink = currentCode;
        CastShadows.projectChanged = true;
        projekt.GetSavedStartposition();
        FlyCamera.startposition = projekt.savedStartposition;
        gameObject.SetActive(true);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the camera type of the opened project, which a view-mode control sets (3 walks the surveillance
/// camera, see Move), and resets the height slider.
/// </summary>
public class ProjectOpener : MonoBehaviour
{
    public static ProjectOpener instance;
    public static int cameratype;

    public Slider heightslider;

    void Awake()
    {
        instance = this;
    }

    public void SetCameratype(int newCameratype)
    {
        cameratype = newCameratype;
    }

    public void ResetHeightslider()
    {
        heightslider.value = OrbitCamera.startheight;
    }
}

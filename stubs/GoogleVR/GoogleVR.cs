// Stand-in for the Google VR SDK: only what the scripts call. Not Google's code.
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    public bool VRModeEnabled = true;
}

// The object that Camera.main's forward ray hits is the one under the gaze.
public class GazeInputModule : MonoBehaviour
{
    public GameObject GetCurrentGameObject()
    {
        Camera cam = Camera.main;
        RaycastHit hit;
        return cam && Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, Mathf.Infinity, ~0) ? hit.transform.gameObject : null;
    }
}

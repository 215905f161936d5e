/*
 * Turns a UI element around z to follow the main camera's yaw, and keeps a status flag for
 * reshowing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Compass : MonoBehaviour {

    public float offset;
    public RectTransform rect;
    public bool status;

    void Update() {
        if (Camera.main) {
            rect.rotation = Quaternion.Euler(0, 0, Camera.main.transform.eulerAngles.y);
        }
    }


    public void SetOn(bool on) {
        status = on;
        gameObject.SetActive(on);
    }

    /// <summary>
    /// Only reactivates; a false status leaves the object as it is.
    /// </summary>
    public void SetOnByStatus() {
        if (status) {
            gameObject.SetActive(true);
        }
    }
}

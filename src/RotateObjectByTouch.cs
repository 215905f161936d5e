/*
 * Turns a target about the y axis from drag input and tracks a zoom value. Unless blocked, hand
 * control copies the angle from the target; otherwise Inputmaster's drag distance adds to the
 * angle and the rotation eases there. Zoom follows Inputmaster's zoom delta every frame, even
 * while blocked.
 */
using UnityEngine;

public class RotateObjectByTouch : MonoBehaviour {

    public Transform target;
    public bool blocked = false;
    Quaternion quat;
    float newX;
    float newY;
    public float zoom = -1;
    public float zoomMax = 100;
    public float zoomMin = 0;
    public float zoomMultiplierMin = 1f;
    public float zoomMultiplierMax = 10;
    public float mouseSensivity = 400;
    AnimationCurve zoomcurve;
    public bool handControlled = false;
    public Vector3 scalevector;
    Quaternion startrotation;

    void Start() {
        newX = target.localEulerAngles.y;
        newY = -target.localEulerAngles.x;
        scalevector = target.localScale;
        startrotation = target.rotation;

        zoomcurve = AnimationCurve.Linear(zoomMin, zoomMultiplierMin, zoomMax, zoomMultiplierMax);
    }

    void Update() {
        if (!blocked) {
            if (handControlled) {
                newX = target.localEulerAngles.y;
                newY = -target.localEulerAngles.x;
            } else {
                if (Inputmaster.rotating) {
                    newX += Inputmaster.xDist * mouseSensivity;
                }
                quat = Quaternion.Euler(0, newX, 0);
                target.rotation = Quaternion.Slerp(target.rotation, quat, Time.deltaTime * 9);
            }
        }

        // Zoom is kept negative, so -zoom runs from zoomMin to zoomMax. The step grows linearly
        // with it, from 1x at 0 to 10x at 100 with the defaults.
        zoom -= Inputmaster.zoomdelta * zoomcurve.Evaluate(-zoom);
        zoom = Mathf.Clamp(zoom, -zoomMax, -zoomMin);
    }

    public void SetBackToOriginalSize() {
        target.localScale = scalevector;
        zoom = -1;
    }

    public void SetBlocked(bool newBlock) {
        blocked = newBlock;
    }
}

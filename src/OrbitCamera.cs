/*
 * Orbits a camera around a target transform. Inputmaster drags rotate the target, zoom moves the
 * camera along the target's local z axis, and panning translates the target, all eased toward
 * their goals each frame. Static fields let other code freeze input and set the ground height and
 * the start height. startrotation and startzoom complete the pose that the reset methods return
 * to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//controls the camera of the main scene
public class OrbitCamera : MonoBehaviour
{
    public static bool blocked = false;

    public Transform target;
    public float mouseSensivity = 400.0f;
    public float rotateVerticalMin = 0;
    public float rotateVerticalMax = 90.0f;
    float zoom;
    public float zoomMin = 0;
    public float zoomMax = 100.0f;
    public float zoomMultiplierMin = 1;
    public float zoomMultiplierMax = 10.0f;

    Quaternion quat;
    private float newX;
    private float newY;
    AnimationCurve zoomcurve;
    Vector3 rightAxis;
    Vector3 forwardAxis;
    Vector3 rightAxisLerped;
    Vector3 forwardAxisLerped;
    float checkX;
    float checkY;

    public Vector3 startposition;
    public Vector3 startrotation;
    public float startzoom;
    /// <summary>
    /// Ground height used to limit how far the orbit may tilt down.
    /// </summary>
    public static float bodenhöhe;
    public static float startheight;

    void Start()
    {
        newX = target.localEulerAngles.y;
        newY = target.localEulerAngles.x;
        // zoom is the camera's local z, negative while it sits behind the target. zoomMin and
        // zoomMax are positive distances, hence the negations below.
        zoom = transform.localPosition.z;
        // Maps distance to a speed multiplier. With the defaults, a distance of 50 gives 1 + 9 ×
        // 50/100 = 5.5.
        zoomcurve = AnimationCurve.Linear(zoomMin, zoomMultiplierMin, zoomMax, zoomMultiplierMax);
    }


    void Update()
    {
        if (!blocked){

            ///Abhängig von die Hanghöhe Wird die Module rotieren eingeschränkt
            rotateVerticalMin = -Mathf.Asin((target.transform.position.y- bodenhöhe)/-transform.localPosition.z)*Mathf.Rad2Deg;

            ///Drehung
            if (!Inputmaster.rotating && (checkY != target.localEulerAngles.x || checkX != target.localEulerAngles.y))
            {
                newX = target.localEulerAngles.y;
                newY = target.localEulerAngles.x;
            }
            else
            {
                if (Inputmaster.rotating)
                {
                    newX -= Inputmaster.xDist * mouseSensivity;
                    newY += Inputmaster.yDist * mouseSensivity;
                     // The lower limit computed above is the negated arcsine of the target's
                     // height over ground divided by the camera distance. Example: a target 5
                     // above ground with the camera 10 away gives -30°, the pitch at which the
                     // camera would reach ground level.
                     newY = Mathf.Clamp(newY, rotateVerticalMin, rotateVerticalMax);
                }
                quat = Quaternion.Euler(newY, newX, 0.0f);

                ///Die Drehung behält Vorzeichen
                if(target.localEulerAngles.x > 90 && target.localEulerAngles.x - 360 < rotateVerticalMin - 0.01f)
                {
                    target.rotation = Quaternion.Euler(rotateVerticalMin, newX, 0.0f);
                    newY = rotateVerticalMin;

                }
                else
                    target.rotation = Quaternion.Slerp(target.rotation, quat, Time.deltaTime * 9f);
            }

            // Recorded every frame so the next frame can tell whether something else changed the
            // rotation.
            checkY = target.localEulerAngles.x;
            checkX = target.localEulerAngles.y;

            /////Zoomen
            if (Inputmaster.zooming)
            {
                // Each zoom step is scaled by the curve at the current distance, so zooming gets
                // faster the farther away the camera is.
                zoom += Inputmaster.zoomdelta * zoomcurve.Evaluate(-zoom);
                zoom = Mathf.Clamp(zoom, -zoomMax, -zoomMin);
            }
                // Eases the camera toward the zoom distance, whether the change came from input or
                // from ResetCamera.
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0.0f, 0.0f, zoom), Time.deltaTime*9);

             /////Move
            forwardAxis = Vector3.zero;
            rightAxis = Vector3.zero;
            if (Inputmaster.panning)
            {
                     // Rotating the target's right vector by -90° about the up axis gives its
                     // horizontal forward direction whatever the pitch. It is converted to local
                     // space because Translate works in local space by default.
                     forwardAxis = (target.transform.worldToLocalMatrix.MultiplyVector((Quaternion.AngleAxis(-90, Vector3.up) * target.transform.right))) * Inputmaster.yDist * zoomcurve.Evaluate(-zoom) * 8;
                     rightAxis = new Vector3(Inputmaster.xDist, 0, 0) * zoomcurve.Evaluate(-zoom) * 8;
            }

                // Smoothing lets panning coast briefly after the input stops.
                forwardAxisLerped = Vector3.Lerp(forwardAxisLerped, forwardAxis,Time.deltaTime*9);
                rightAxisLerped = Vector3.Lerp(rightAxisLerped, rightAxis, Time.deltaTime * 9);
                target.Translate(forwardAxisLerped + rightAxisLerped);
          }
    }

    ///mit dieser fkt kann das Kameraverhalten blockiert werden
    public static void SetBlocked(bool newblock)
    {
        blocked = newblock;
    }

    public  IEnumerator ResetCamera()
    {
        AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        Vector3 pos = target.position;
        Quaternion rot = target.rotation;
        // Captures the starting zoom so the reset blends from a fixed value to startzoom.
        float zoomy = zoom;
        for (float t = 0f; t < 1;)
        {
            t += Time.deltaTime * 0.7f;
            target.position = Vector3.Lerp(pos, new Vector3(0, startheight, 0), curve.Evaluate(t));
            target.rotation = Quaternion.Slerp(rot, Quaternion.Euler(startrotation), curve.Evaluate(t));
            zoom = Mathf.Lerp(zoomy, startzoom, curve.Evaluate(t));
            yield return null;
        }
        // Runs only after the animation finishes, so the height slider is reset once the target
        // has reached the start height.
        ProjectOpener.instance.ResetHeightslider();
    }
    public void ResetCameraDirectly()
    {
        // Also resets the target's x and z to 0.
        target.position = new Vector3(0, startheight, 0);
        target.rotation = Quaternion.Euler(startrotation);
        zoom = startzoom;
    }

    /// <summary>
    /// Changes only the height and keeps the target's horizontal position.
    /// </summary>
    public void SetTargetHeight(float newHeight)
    {
        target.position = new Vector3(target.position.x, newHeight, target.position.z);
    }
}

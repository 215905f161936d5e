/*
 * Moves a character controller each frame from smoothed input. MoveForwards and MoveHorizontal set
 * targets that Update eases toward. The result is turned into world space, its vertical part
 * scaled by a curve of the pitch, multiplied by speed, and applied with a small downward step
 * while ground is found below. With camera type 3, any press or key drives forward motion, and a
 * mouse release stops it. A double tap eases the transform back to its start pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Move : MonoBehaviour {
    public AnimationCurve verticalAngleControl;
    public CharacterController _controller;
    public float speed;
    Vector3 moveDirection;
    public float horizontal;
    public float horizontaltemp;
    public float vertical;
    public float verticaltemp;
    public Vector3 startposition;
    public Vector3 startrotation;
    public static bool anyMenueOpened;
    public float gravity;
    public Text debugtext;
    public LayerMask maskForGroundcheck;
    public bool connected;

    public Transform camparent;

    void Start() {
        moveDirection = transform.forward;
    }

    void OnEnable() {
        verticaltemp = 0;
        horizontaltemp = 0;
    }

    void Update() {

        debugtext.text = gravity.ToString();


        //////// Drag Pull on survailencescreen
        if (Input.GetMouseButton(0) || Input.anyKey) {

            if (ProjectOpener.cameratype == 3) {
                if (!anyMenueOpened && !Inputmaster.uiActive) {
                    verticaltemp = 1;
                }
            }
        }

        // With a factor of deltaTime*6, each frame at 60 fps closes 10% of the gap to the target.
        vertical = Mathf.Lerp(vertical, verticaltemp, Time.deltaTime * 6);
        horizontal = Mathf.Lerp(horizontal, horizontaltemp, Time.deltaTime * 6);



        moveDirection = new Vector3(horizontal, 0.0f, vertical);
        moveDirection = transform.TransformDirection(moveDirection);
        // eulerAngles.x is read in 0..360, so a pitch of -10 degrees reaches the curve as 350.
        moveDirection = new Vector3(moveDirection.x, verticalAngleControl.Evaluate(transform.eulerAngles.x) * moveDirection.y, moveDirection.z);
        moveDirection *= speed;

        _controller.Move(moveDirection * Time.deltaTime + new Vector3(0, gravity, 0));

        if (Input.GetMouseButtonUp(0)) {
            verticaltemp = 0;
            horizontaltemp = 0;
        }

        // Casts straight down from 1.6 units below the pivot; a hit in the mask applies a -0.02
        // step per frame, otherwise none.
        if (Physics.Raycast(transform.position - new Vector3(0, 1.6f, 0), new Vector3(0, -1, 0), Mathf.Infinity, maskForGroundcheck)) {
            gravity = -0.02f;
        } else {
            gravity = 0;
        }

    }

    public void MoveForwards(float speed) {
        verticaltemp = speed;
    }

    public void MoveHorizontal(float speed) {
        horizontaltemp = speed;
    }

    public void SetSpeed(float newSpeed) {
        speed = newSpeed;
    }

    public IEnumerator ResetCamera() {
        AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        Vector3 pos = transform.position;
        Quaternion rot = transform.rotation;
        float t = 0;

        while (t < 1) {
            // At 0.7 per second the easing takes about 1.43 s regardless of frame rate.
            t += Time.deltaTime * .7f;

            transform.position = Vector3.Lerp(pos, startposition, curve.Evaluate(t));
            transform.rotation = Quaternion.Slerp(rot, Quaternion.Euler(startrotation), curve.Evaluate(t));

            yield return null;
        }
    }

    public void ResetCameraDirectly() {
        transform.position = startposition;
        transform.rotation = Quaternion.Euler(startrotation);
    }


    int mouseClicks = 0;
    bool mouseClicksStarted = false;
    float mouseTimerLimit = 0.4f;  // 400 millisecond timer for double clicking.

    /// <summary>
    /// The first click starts a 0.4 s timer, and later clicks within it only raise the count.
    /// </summary>
    public void Click() {
        mouseClicks++;
        if (mouseClicksStarted)
            return;
        mouseClicksStarted = true;
        Invoke("checkMouseDoubleClick", mouseTimerLimit);
    }

    void checkMouseDoubleClick() {
        // Two or more clicks within the window start the eased reset.
        if (mouseClicks > 1) {
            Debug.Log("Double Clicked");
            StartCoroutine("ResetCamera");
        }
        mouseClicksStarted = false;

        ///Finally reset the clicks
        mouseClicks = 0;
    }
}

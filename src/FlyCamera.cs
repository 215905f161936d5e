/*
 * Drives a first-person camera through a CharacterController. Inputmaster drag data becomes
 * smoothed rotation, and keyboard axes, Inputmaster pan and zoom values or Touch controller input
 * become smoothed movement scaled by height. Static fields let other code freeze the camera, set
 * the step length and the floor, and store the pose that the reset methods return to. Each frame a
 * downward raycast decides whether a small downward pull is added to the next move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


    public class FlyCamera : MonoBehaviour
    {
        public bool isRiftCamera;
        /// <summary>
        /// Multiplies Inputmaster.xDist and yDist to give the degrees added to the target yaw and
        /// pitch each frame.
        /// </summary>
        public float mouseSensivity = 400.0f;
        public float rotateVerticalMin = 0;
        public float rotateVerticalMax = 90.0f;
        /// <summary>
        /// While true, Update skips rotation, movement and the floor clamp; the ground raycast
        /// still runs.
        /// </summary>
        public static bool blocked = false;
        private float zoom;
        public float zoomMin = 0;
        public float zoomMax = 100.0f;
        public float zoomMultiplierMin = 1;
        public float zoomMultiplierMax = 10.0f;
        public float speed = 1;
        public float minheightSpeed = 0.01f;
        public float maxheightSpeed = 1;
        Quaternion quat;
        /// <summary>
        /// Target yaw (newX) and pitch (newY) in degrees that the rotation is slerped toward.
        /// </summary>
        private float newX;
        private float newY;
        AnimationCurve zoomcurve;
        public float gravity;
        Vector3 rightAxis;
        Vector3 forwardAxis;
        Vector3 rightAxisLerped;
        Vector3 forwardAxisLerped;
        /// <summary>
        /// Angles recorded after the last smoothing step. If the current angles differ, something
        /// else turned the camera, and the targets adopt the new rotation instead of pulling it
        /// back.
        /// </summary>
        float checkX;
        float checkY;
        /// <summary>
        /// Length of one controller step in MoveOneStep, shared by all instances.
        /// </summary>
        public static float meter = 1;
        /// <summary>
        /// Smoothed movement; moveDirectionTemp holds the raw value for the current frame.
        /// </summary>
        Vector3 moveDirection;
        Vector3 moveDirectionTemp;
        public CharacterController controller;
        /// <summary>
        /// Ground level; Update keeps the camera at least 1.6 units above it.
        /// </summary>
        public static float minHeight;
        public static float maxHeight;
        /// <summary>
        /// Speed multiplier set through Speedslider, starting at 15.
        /// </summary>
        private float speedslider=15;
        /// <summary>
        /// Evaluated at the camera's current height, so the movement speed depends on altitude.
        /// </summary>
        public AnimationCurve speedcurve;
        public static Vector3 startposition;
        public static Vector3 startrotation;
        public LayerMask maskForGroundcheck;
        public bool connected;
        public Transform camparent;
        public float test;
    /// <summary>
    /// Seeds the targets from the initial rotation so the first Update does not turn the camera.
    /// </summary>
    void Awake()
        {
        newX = transform.localEulerAngles.y;
            newY = transform.localEulerAngles.x;
        }

        void Update()
        {
        test = Input.GetAxis("Horizontal");
            //Rotation
            if (!blocked)
            {

                // Example: after ResetCameraDirectly sets a new rotation, the angles no longer
                // match checkX/checkY, so the targets take the new angles and the camera stays
                // put.
                if (!Inputmaster.rotating && (checkY != transform.localEulerAngles.x || checkX != transform.localEulerAngles.y))
                {
                        newX = transform.localEulerAngles.y;
                        newY = transform.localEulerAngles.x;
                }
                else
                {
                    if (Inputmaster.rotating)
                    {
                        newX -= Inputmaster.xDist * mouseSensivity;
                        newY += Inputmaster.yDist * mouseSensivity;
                    }
                    quat = Quaternion.Euler(newY, newX, 0.0f);
                        // A factor of deltaTime*9 covers about 15% of the remaining angle per
                        // frame at 60 fps, so the turn eases out.
                        transform.rotation = Quaternion.Slerp(transform.rotation, quat, Time.deltaTime * 9f);
                    checkY = transform.localEulerAngles.x;
                    checkX = transform.localEulerAngles.y;
                }

                
                //Movement   
                if (isRiftCamera)
                {
                // OVRInput is updated each frame before any controller state is read.
                OVRInput.Update();
                connected = OVRInput.IsControllerConnected(OVRInput.Controller.LTouch) || OVRInput.IsControllerConnected(OVRInput.Controller.RTouch);
                if (connected)
                {
                    // The Button on the currently selected UI object, or null when nothing is
                    // selected or the selection has no Button.
                    Button selectedButton = EventSystem.current.currentSelectedGameObject ? EventSystem.current.currentSelectedGameObject.GetComponent<Button>() : null;

                    // Y steps forward and X steps back unless the selected UI object holds a
                    // Button; then that Button is clicked.
                    if (OVRInput.GetDown(OVRInput.RawButton.Y, OVRInput.Controller.Active))
                    {
                        if (selectedButton)
                            selectedButton.onClick.Invoke();
                        else
                        MoveOneStep(true);
                    }
                

                if (OVRInput.GetDown(OVRInput.RawButton.X, OVRInput.Controller.Active))
                {
                    if (selectedButton)
                        selectedButton.onClick.Invoke();
                    else
                    MoveOneStep(false);
                }


                        // These buttons have no movement fallback; they only click a selected
                        // object's Button.
                        if (OVRInput.GetDown(OVRInput.Button.Start, OVRInput.Controller.Active) && selectedButton)
                    {
                        // Logs the name of the selected object before clicking it.
                        print(EventSystem.current.currentSelectedGameObject.name);
                            selectedButton.onClick.Invoke();
                    }

                    if (OVRInput.GetDown(OVRInput.Button.PrimaryHandTrigger, OVRInput.Controller.Active) && selectedButton)
                    {
                        print(EventSystem.current.currentSelectedGameObject.name);
                        selectedButton.onClick.Invoke();
                    }


                    if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active) && selectedButton)
                    {
                        print(EventSystem.current.currentSelectedGameObject.name);
                        selectedButton.onClick.Invoke();
                    }


                    if (OVRInput.GetDown(OVRInput.Button.SecondaryHandTrigger, OVRInput.Controller.Active) && selectedButton)
                    {
                        print(EventSystem.current.currentSelectedGameObject.name);
                        selectedButton.onClick.Invoke();
                    }
                    if (OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger, OVRInput.Controller.Active) && selectedButton)
                    {
                        print(EventSystem.current.currentSelectedGameObject.name);
                        selectedButton.onClick.Invoke();
                    }
                    // Taken from the axes only while a Touch controller is connected; otherwise the
                    // camera comes to rest.
                    moveDirectionTemp = new Vector3(Input.GetAxis("Horizontal") , 0, Input.GetAxis("Vertical")) * 0.005f;
                }
                else moveDirectionTemp = Vector3.zero;
                }
                else
                {
                // Pan offsets from Inputmaster add to the axes, and zoomdelta*5 pushes forward, so
                // zooming moves the camera along its view. The 0.005 factor scales a full axis to
                // 0.005 units before the speed factors apply.
                moveDirectionTemp = new Vector3(Input.GetAxis("Horizontal") + Inputmaster.addX, 0, Input.GetAxis("Vertical") + Inputmaster.addY + Inputmaster.zoomdelta * 5) * 0.005f;

                }

                // Converts the move from camera space to world space, so forward follows the
                // camera's facing, including its pitch.
                moveDirectionTemp = transform.TransformDirection(moveDirectionTemp);
                // Eases toward the new direction, so the camera accelerates and coasts instead of
                // starting and stopping instantly.
                moveDirection = Vector3.Lerp(moveDirection, moveDirectionTemp, Time.deltaTime * 6);
                // Step = smoothed direction × speedcurve at the current height × speedslider, plus
                // the gravity offset. Example: full forward input gives 0.005; with a curve value
                // of 1 and a slider of 15, that is 0.075 units per frame once the easing settles.
                controller.Move(moveDirection * speedcurve.Evaluate(transform.position.y) * speedslider + new Vector3(0, gravity, 0));
                // The floor is enforced by setting transform.position directly rather than through
                // controller.Move.
                if (transform.position.y<minHeight+1.6f)
                {
                    transform.position = new Vector3(transform.position.x, minHeight+1.6f, transform.position.z);
                }
            }

            //Gravity


            if (Physics.Raycast(transform.position - new Vector3(0, 1.6f, 0), new Vector3(0, -1, 0), Mathf.Infinity, maskForGroundcheck))
            {
                // The ray starts 1.6 units below the camera. When ground lies below it, the next
                // Move includes a pull of -0.02 units; otherwise there is none.
                gravity = -0.02f;
            }
            else gravity = 0;
        }

    public void SetMeter(float newMeter)
    {
        meter = newMeter;
    }

    void MoveOneStep(bool forward)
    {
        // Uses the camera's forward vector with its vertical part removed, so pitch never lifts or
        // sinks the step. The vector is not renormalized, so the step is a full meter only when
        // the camera is level: pitched 60°, it covers half a meter.
        Vector3 accumulatedOffsetVec = new Vector3(transform.forward.x, 0, transform.forward.z) * (forward ? meter : -meter);
        // The position is set directly, so the step is not passed through controller.Move.
        controller.transform.position = controller.transform.position + accumulatedOffsetVec;

    }

    /// <summary>
    /// Sets the speed multiplier used in Update's movement.
    /// </summary>
    public void Speedslider(float newSpeed)
        {
        speedslider = newSpeed;
        }

        //set Camera back to the startposition of the selected CIM-Project
        public IEnumerator ResetCamera()
        {
            AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            // The starting pose is captured once, so every frame blends from the same origin to
            // the stored start pose.
            Vector3 pos = transform.position;
            Quaternion rot = transform.rotation;
            // t grows by 0.7 per second, so the move lasts about 1.43 seconds at any frame rate
            // and ends once t reaches 1.
            for (float t = 0f; t < 1;)
            {
                t += Time.deltaTime * 0.7f;
                controller.transform.position = Vector3.Lerp(pos, startposition, curve.Evaluate(t));
                // Afterwards the angles differ from those Update recorded, so Update adopts them
                // as its new targets instead of turning back.
                transform.rotation = Quaternion.Slerp(rot, Quaternion.Euler(startrotation), curve.Evaluate(t));
                yield return null;
            }
        }

        /// <summary>
        /// Static, so any code can freeze or release the camera without holding a reference to it.
        /// </summary>
        public static void SetBlocked(bool newblock)
        {
            blocked = newblock;
        }

        /// <summary>
        /// Jumps straight to the stored start pose with no animation.
        /// </summary>
        public void ResetCameraDirectly()
        {
                controller.transform.position = startposition;
                transform.rotation = Quaternion.Euler(startrotation);
    }
    }

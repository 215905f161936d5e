/*
 * Turns pointer, touch, keyboard, joystick and scroll input into static values that other code
 * reads each frame: drag deltas, zoom, movement axes and which pointer is held. InputPanel's
 * static PointerDown and PointerUp events set the drag origin, and MobileControls' events toggle
 * mobileControlsActive. Update then derives the per-frame values on either the mobile touch path
 * or the desktop mouse path. GetDragDelta measures each step against the origin stored in
 * pointerXAxis and pointerYAxis and then moves that origin forward, so the origin must be set on
 * pointer down before drags are measured. Releases start coroutines that ease the drag delta or
 * the movement axes back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace BRINONO
{
    /// <summary>
    /// Pairs a key with an event that Update invokes on the frame the key goes down; hotkeys are
    /// polled only on the non-mobile path.
    /// </summary>
    [System.Serializable]
    public class Hotkey
    {
        public KeyCode _key;
        public UnityEvent _event;
    }

    public class InputManager : SingletonBase<InputManager>
    {
        /// <summary>
        /// Static so the mobile branches and other classes can reach the panel's pointer list;
        /// Awake fills it and Update fetches it again from the children whenever it is null.
        /// </summary>
        public static InputPanel InputPanel = null;
        public bool invertZoomAxis;
        public static float xAxis;
        public static float yAxis;
        private AnimationCurve animCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        public AnimationCurve dragAnimCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        /// <summary>
        /// Scale applied after dividing a drag by the screen size, so a drag across 1% of the
        /// screen width becomes 10.
        /// </summary>
        private float normalizedDragSensitivity = 1000f;
        public static float pointerXAxis;
        public static float pointerYAxis;
        /// <summary>
        /// Previous minus current pointer position, scaled by screen size, so a pointer moving
        /// right or up gives negative components.
        /// </summary>
        public static Vector2 normalizedDragDelta;
        public static Vector2 rawDragDelta;
        /// <summary>
        /// Finger distance from the last frame in which both fingers moved; -1 means there is none
        /// yet, so the first pinch always passes the threshold.
        /// </summary>
        private float pinchDistance = -1f;
        public float pinchThreshold = 0.01f;
        public float pinchSensitivity = 100f;
        public static float zoomAxis { get; private set; }
        public bool inputBlocked;
        public float check;
        public float joystickMultiplicator = 50f;
        public float joystickZoomMultiplicator = 0.2f;
        public float spaceNavigatorTranslationMultiplicator = 14f;
        public float spaceNavigatorZoomMultiplicator = 2f;
        public float spaceNavigatorPitchYawMultiplicator = 1100f;

        /// <summary>
        /// On desktop these mirror the left, right and middle mouse buttons; on touch, 0 marks a
        /// one-finger drag and 1 a two-finger pan.
        /// </summary>
        public static bool pointer0Pressed { get; private set; }
        public static bool pointer1Pressed { get; private set; }
        public static bool pointer2Pressed { get; private set; }

        public static bool mobileControlsActive;

        public List<Hotkey> hotkeys = new List<Hotkey>();

        public override void Awake()
        {
            // The statics outlive any instance, so they are reset here to drop values left by an
            // earlier one.
            base.Awake();
            InputPanel = GetComponentInChildren<InputPanel>();
            xAxis = 0;
            yAxis = 0;
            zoomAxis = 0;
            pinchDistance = -1;
            normalizedDragDelta = Vector2.zero;
        }

        private void OnEnable()
        {
            BRINONO.InputPanel.PointerDown += OnInputPanelPointerDown;
            BRINONO.InputPanel.PointerUp += OnInputPanelPointerUp;
            MobileControls.onMobileControlsDownEvent += OnMobileControlsDown;
            MobileControls.onMobileControlsUpEvent += OnMobileControlsUp;
        }

        private void OnDisable()
        {
            BRINONO.InputPanel.PointerDown -= OnInputPanelPointerDown;
            BRINONO.InputPanel.PointerUp -= OnInputPanelPointerUp;
            MobileControls.onMobileControlsDownEvent -= OnMobileControlsDown;
            MobileControls.onMobileControlsUpEvent -= OnMobileControlsUp;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            InputPanel = null;
        }

        /// <summary>
        /// Sets the drag origin so the first GetDragDelta after a press measures from the press
        /// point and not from an old position.
        /// </summary>
        void OnInputPanelPointerDown(Vector2 position)
        {
            if (Init.isMobile)
            {
                // The newest pointer ID is used as a touch index and read only while it is below
                // touchCount; otherwise the origin keeps its previous value.
                if (Input.touchCount > InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1])
                {
                    pointerXAxis = Input.GetTouch(InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1]).position.x;
                    pointerYAxis = Input.GetTouch(InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1]).position.y;
                }
            }
            else
            {
                pointerXAxis = position.x;
                pointerYAxis = position.y;
            }
        }

        /// <summary>
        /// InputPanel removes the released ID before raising this event, so pointerIDs holds only
        /// the fingers still down. If any remain on mobile, the origin moves to the newest
        /// remaining finger (or to touch 0), so the next drag step does not jump by the distance
        /// between fingers.
        /// </summary>
        void OnInputPanelPointerUp(Vector2 position)
        {
            if (Init.isMobile)
            {
                if (InputPanel.pointerIDs.Count > 0)
                {
                    if (Input.touchCount > InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1])
                    {
                        pointerXAxis = Input.GetTouch(InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1]).position.x;
                        pointerYAxis = Input.GetTouch(InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1]).position.y;
                    }
                    else if (Input.touchCount > 0)
                    {
                        pointerXAxis = Input.GetTouch(0).position.x;
                        pointerYAxis = Input.GetTouch(0).position.y;
                    }
                }
                else
                {
                    // With no panel fingers but a held mobile button, the origin moves to touch 0,
                    // which Update then drags from.
                    if(mobileControlsActive)
                    {
                        pointerXAxis = Input.GetTouch(0).position.x;
                        pointerYAxis = Input.GetTouch(0).position.y;
                    }
                    else
                    {
                        GetDragInertia();
                        return;
                    }
                }
            }
            // The last finger's release on mobile has started the inertia above and returned.
            GetDragInertia();
        }

        /// <summary>
        /// Sets the flag that makes Update drag from touch 0 when no panel fingers are down and
        /// stops the keyboard axes from overwriting xAxis and yAxis. When exactly one touch exists,
        /// it becomes the drag origin.
        /// </summary>
        public void OnMobileControlsDown()
        {
            mobileControlsActive = true;
            if (Init.isMobile)
            {
                if(Input.touchCount == 1)
                {
                    pointerXAxis = Input.GetTouch(0).position.x;
                    pointerYAxis = Input.GetTouch(0).position.y;
                }
            }
        }

        public void OnMobileControlsUp()
        {
            mobileControlsActive = false;
        }


        // Update is called once per frame
        void Update()
        {
            check = normalizedDragDelta.x;

            if (InputPanel == null)
            {
                InputPanel = GetComponentInChildren<InputPanel>();
            }

            if (Init.isMobile)
            {
                // zoomAxis is cleared every mobile frame and set again only by a pinch, so a zoom
                // value never lingers.
                zoomAxis = 0;
                // The number of panel fingers selects the gesture: none, a one-finger drag, or two
                // fingers for a pan or pinch. Three or more leave the pressed flags and the drag
                // delta unchanged.
                if (InputPanel.pointerIDs.Count == 0)
                {
                    pointer0Pressed = false;
                    pointer1Pressed = false;
                    pointer2Pressed = false;
                    if(mobileControlsActive)
                    {
                        pointer0Pressed = true;
                        pointer1Pressed = false;
                        pointer2Pressed = false;
                        GetDragDelta(Input.GetTouch(0).position);
                    }

                }
                else if (InputPanel.pointerIDs.Count == 1)
                {
                    pointer0Pressed = true;
                    pointer1Pressed = false;
                    pointer2Pressed = false;
                    // Drags from the newest finger when its ID is a valid touch index, else from
                    // touch 0.
                    if (Input.touchCount > InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1])
                    {
                        GetDragDelta(Input.GetTouch(InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1]).position);
                    }
                    else
                    {
                        GetDragDelta(Input.GetTouch(0).position);
                    }
                }
                else if (InputPanel.pointerIDs.Count == 2)
                {
                    var touchZero = Input.GetTouch(0);
                    var touchOne = Input.GetTouch(1);

                    pointer0Pressed = false;
                    pointer1Pressed = false;
                    pointer2Pressed = false;

                    // A gesture is classified only in frames where both fingers moved; otherwise
                    // only the origin update below runs.
                    if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)
                    {
                        // Distance divided by screen area, times 1000: 500 px on a 1920×1080
                        // screen gives 500 / 2073600 × 1000 ≈ 0.24.
                        float currentDistance = (Vector2.Distance(touchZero.position, touchOne.position) / (Screen.height * Screen.width)) * 1000;

                        bool touchZeroWentRight = Input.GetTouch(0).deltaPosition.x > 0;
                        bool touchZeroWentUp = Input.GetTouch(0).deltaPosition.y > 0;
                        bool touchOneWentRight = Input.GetTouch(1).deltaPosition.x > 0;
                        bool touchOneWentUp = Input.GetTouch(1).deltaPosition.y > 0;

                        // Fingers whose x and y deltas share signs move together and count as a
                        // two-finger pan (pointer1Pressed); any other combination is treated as a
                        // pinch.
                        if (touchZeroWentRight == touchOneWentRight && touchZeroWentUp == touchOneWentUp)
                        {
                            float threshold = 0f;
                            if (touchZero.deltaPosition.magnitude > threshold)
                            {
                                pointer1Pressed = true;
                                // Pans from whichever touch matches the newest pointer ID.
                                GetDragDelta(InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1] == 0 ? touchZero.position : touchOne.position);
                            }
                        }
                        else
                        {
                            // No zoom is applied when the distance has changed by no more than
                            // pinchThreshold since the last frame in which both fingers moved.
                            if (Mathf.Abs(currentDistance - pinchDistance) > pinchThreshold)
                            {

                                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                                float prevDistance = (touchZeroPrevPos - touchOnePrevPos).magnitude / (Screen.height * Screen.width) * 1000;
                                float currentDistance2 = (touchZero.position - touchOne.position).magnitude / (Screen.height * Screen.width) * 1000;

                                float deltaMagnitude = prevDistance - currentDistance2;
                                // A shrinking distance makes deltaMagnitude positive and the zoom
                                // negative. Spreading from 0.24 to 0.25 gives -(-0.01) × 100 ×
                                // 0.05 = 0.05 with the default sensitivity.
                                zoomAxis = -deltaMagnitude * pinchSensitivity * 0.05f;
                            }
                        }
                        pinchDistance = currentDistance;
                    }
                    // The origin follows the newest finger every frame, so dropping to one finger
                    // continues without a jump. Its ID is a touch index only below touchCount.
                    if (Input.touchCount > InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1])
                    {
                        pointerXAxis = Input.GetTouch(InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1]).position.x;
                        pointerYAxis = Input.GetTouch(InputPanel.pointerIDs[InputPanel.pointerIDs.Count() - 1]).position.y;
                    }
                }
            }
            else
            {
                // Mouse buttons count only while the panel reports a press, and the left button
                // takes precedence over the right and middle buttons.
                if (InputPanel.pointerDown)
                {
                    pointer0Pressed = Input.GetMouseButton(0);
                    pointer1Pressed = Input.GetMouseButton(1);
                    pointer2Pressed = Input.GetMouseButton(2);
                }
                else
                {
                    pointer0Pressed = false;
                    pointer1Pressed = false;
                    pointer2Pressed = false;
                }
                if (pointer0Pressed)
                {
                    pointer1Pressed = false;
                    pointer2Pressed = false;
                }
                if (InputPanel.pointerDown)
                {
                    // The drag delta updates only during a panel press, so after release the
                    // inertia coroutine alone changes normalizedDragDelta.
                    GetDragDelta(Input.mousePosition);
                }

                zoomAxis = Input.GetAxis("Mouse ScrollWheel");

                // While a mobile button is held, the axes are left to MobileControls and the
                // keyboard axes are not read.
                if(!mobileControlsActive)
                {
                    xAxis = Input.GetAxis("Horizontal");
                    yAxis = Input.GetAxis("Vertical");
                }


                float spaceX = Input.GetAxis("Horizontal2");
                float spaceY = Input.GetAxis("Vertical2");

                // Any second-stick input acts as a left-button drag and replaces the mouse delta:
                // Horizontal2 = 0.5 gives x = -25 with the default multiplier.
                if (Mathf.Abs(spaceX) > 0 || Mathf.Abs(spaceY) > 0)
                {
                    pointer0Pressed = true;
                    normalizedDragDelta = new Vector2(-spaceX, -spaceY) * joystickMultiplicator;
                }


                float spaceZoom = Input.GetAxis("ZoomAxisJoystick");
                // The zoom stick replaces the scroll-wheel value whenever it is non-zero.
                if (Mathf.Abs(spaceZoom) > 0)
                {
                    zoomAxis = spaceZoom * joystickZoomMultiplicator;
                }

                foreach (var item in hotkeys)
                {
                    if(Input.GetKeyDown(item._key))
                    {
                        item._event.Invoke();
                    }
                }

                // Blocking clears the drag and movement axes only after the hotkeys have run, so
                // hotkeys still fire; zoomAxis and the pressed flags keep their values.
                if (inputBlocked)
                {
                    normalizedDragDelta = Vector2.zero;
                    yAxis = 0;
                    xAxis = 0;
                    spaceX = 0;
                    spaceY = 0;
                }
            }

            // Applied last, after either platform path has set zoomAxis.
            if (invertZoomAxis)
            {
                zoomAxis = -zoomAxis;
            }
        }

        /// <summary>
        /// Returns its result through statics: rawDragDelta in pixels and normalizedDragDelta
        /// scaled by screen size. It then moves the origin to the current position, so the next
        /// call measures only the next step. Moving 19.2 px right on a 1920 px wide screen gives
        /// xDelta = -19.2 and a normalized x of -10.
        /// </summary>
        void GetDragDelta(Vector2 pointerPosition)
        {
            float xDelta = pointerXAxis - pointerPosition.x;
            float yDelta = pointerYAxis - pointerPosition.y;
            rawDragDelta = new Vector2(xDelta, yDelta);

            Vector2 vec = new Vector2(xDelta / Screen.width, yDelta / Screen.height) * normalizedDragSensitivity;

            // A step with a magnitude over 100 (more than a tenth of the screen on one axis) is
            // dropped on mobile as a jump between fingers, but kept on desktop.
            if (vec.magnitude > 100)
            {
                normalizedDragDelta = Init.isMobile ? Vector2.zero : vec;
            }
            else
            {
                normalizedDragDelta = vec;
            }
            pointerXAxis = pointerPosition.x;
            pointerYAxis = pointerPosition.y;
        }

        /// <summary>
        /// Stops any running instance by name before starting a new one, so only one coroutine
        /// writes normalizedDragDelta.
        /// </summary>
        public void GetDragInertia()
        {
            StopDragInertia();
            StartCoroutine("DragInertia");
        }

        public void StopDragInertia()
        {
            StopCoroutine("DragInertia");
        }

        /// <summary>
        /// Starts at a tenth of the release delta, so (20, 0) becomes (2, 0). Each frame it then
        /// moves the delta toward zero by a curve-shaped fraction that grows over time, ending
        /// after 1.3 s or once the delta drops below 0.00001.
        /// </summary>
        IEnumerator DragInertia()
        {
            float elapsedTime = 0;
            float duration = 1.3f;
            float fraction = 0;
            float mult = 0.1f;
            normalizedDragDelta *= mult;
            while (elapsedTime < duration)
            {
                fraction = elapsedTime / duration;
                fraction = dragAnimCurve.Evaluate(fraction.Remap(0, duration, 0, 1));
                // Lerps from the current value and not the start value, so the reductions compound
                // from frame to frame.
                normalizedDragDelta = Vector2.Lerp(normalizedDragDelta, Vector2.zero, fraction);
                elapsedTime += Time.deltaTime;
                if (Vector2.Distance(normalizedDragDelta, Vector2.zero) < 0.00001f)
                {
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Eases xAxis down after a mobile direction button is released; MobileControls' Update
        /// stops it again when a button is pressed.
        /// </summary>
        public void GetXAxisInertia()
        {
            StopXAxisInertia();
            StartCoroutine("XAxisInertia", xAxis);
        }

        public void StopXAxisInertia()
        {
            StopCoroutine("XAxisInertia");
        }

        /// <summary>
        /// Starts at 30% of the value at release, so 1 becomes 0.3, then decays the same way as
        /// DragInertia over at most one second.
        /// </summary>
        IEnumerator XAxisInertia(float startValue)
        {
            float elapsedTime = 0;
            float duration = 1f;
            float fraction = 0;
            float multiplier = 0.3f;
            xAxis = startValue * multiplier;
            while (elapsedTime < duration)
            {
                fraction = elapsedTime / duration;
                fraction = animCurve.Evaluate(fraction.Remap(0, duration, 0, 1));
                xAxis = Mathf.Lerp(xAxis, 0, fraction);
                elapsedTime += Time.deltaTime;
                if (Mathf.Abs(xAxis) < 0.00001f)
                {
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        public void GetYAxisInertia()
        {
            StopYAxisInertia();
            StartCoroutine("YAxisInertia", yAxis);
        }

        public void StopYAxisInertia()
        {
            StopCoroutine("YAxisInertia");
        }

        /// <summary>
        /// Applies the same easing as XAxisInertia to yAxis.
        /// </summary>
        IEnumerator YAxisInertia(float startValue)
        {
            float elapsedTime = 0;
            float duration = 1f;
            float fraction = 0;
            float multiplier = 0.3f;

            yAxis = startValue * multiplier;
            while (elapsedTime < duration)
            {
                fraction = elapsedTime / duration;
                fraction = animCurve.Evaluate(fraction.Remap(0, duration, 0, 1));
                yAxis = Mathf.Lerp(yAxis, 0, fraction);
                elapsedTime += Time.deltaTime;
                if (Mathf.Abs(yAxis) < 0.00001f)
                {
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }
}

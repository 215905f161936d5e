/*
 * Drives InputManager's static xAxis and yAxis from four on-screen direction buttons. While a
 * button is held, Update ramps its axis toward ±1 and stops that axis's easing; releasing the
 * button asks InputManager to ease the axis back to zero. Down and up on any button are also
 * republished as static events, which InputManager uses to set mobileControlsActive. Button
 * handlers are attached in OnEnable and removed in OnDisable, so all four button fields must be
 * assigned before the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRINONO
{
    public class MobileControls : MonoBehaviour
    {
        public delegate void MobileControlsEvent();
        public static event MobileControlsEvent onMobileControlsDownEvent;
        public static event MobileControlsEvent onMobileControlsUpEvent;
        public CustomButton leftButton;
        public CustomButton rightButton;
        public CustomButton upButton;
        public CustomButton downButton;
        bool up, down, left, right;
        float mobileControlsSpeed = 2f;

        void OnEnable()
        {
            // Each up handler starts inertia on its own axis, and all four buttons share the down
            // and up relays.
            upButton.CustomButtonUpEvent += YAxisButtonUp;
            downButton.CustomButtonUpEvent += YAxisButtonUp;
            leftButton.CustomButtonUpEvent += XAxisButtonUp;
            rightButton.CustomButtonUpEvent += XAxisButtonUp;
            upButton.CustomButtonDownEvent += OnMobileControlsDown;
            downButton.CustomButtonDownEvent += OnMobileControlsDown;
            leftButton.CustomButtonDownEvent += OnMobileControlsDown;
            rightButton.CustomButtonDownEvent += OnMobileControlsDown;
            upButton.CustomButtonUpEvent += OnMobileControlsUp;
            downButton.CustomButtonUpEvent += OnMobileControlsUp;
            leftButton.CustomButtonUpEvent += OnMobileControlsUp;
            rightButton.CustomButtonUpEvent += OnMobileControlsUp;
        }

        void OnDisable()
        {
            upButton.CustomButtonUpEvent -= YAxisButtonUp;
            downButton.CustomButtonUpEvent -= YAxisButtonUp;
            leftButton.CustomButtonUpEvent -= XAxisButtonUp;
            rightButton.CustomButtonUpEvent -= XAxisButtonUp;
            upButton.CustomButtonDownEvent -= OnMobileControlsDown;
            downButton.CustomButtonDownEvent -= OnMobileControlsDown;
            leftButton.CustomButtonDownEvent -= OnMobileControlsDown;
            rightButton.CustomButtonDownEvent -= OnMobileControlsDown;
            upButton.CustomButtonUpEvent -= OnMobileControlsUp;
            downButton.CustomButtonUpEvent -= OnMobileControlsUp;
            leftButton.CustomButtonUpEvent -= OnMobileControlsUp;
            rightButton.CustomButtonUpEvent -= OnMobileControlsUp;

        }

        void OnDestroy()
        {
            // Clearing the static events drops every subscriber, InputManager included.
            onMobileControlsDownEvent = null;
            onMobileControlsUpEvent = null;
        }

        void OnMobileControlsDown()
        {
            if(onMobileControlsDownEvent != null)
			{
                onMobileControlsDownEvent();
			}
        }

        void OnMobileControlsUp()
        {
            if (onMobileControlsUpEvent != null)
            {
                onMobileControlsUpEvent();
            }
        }


        public void XAxisButtonUp()
        {
            SingletonBase<InputManager>.Instance.GetXAxisInertia();
        }

        public void YAxisButtonUp()
        {
            SingletonBase<InputManager>.Instance.GetYAxisInertia();
        }

        /// <summary>
        /// Holding a button ramps its axis by mobileControlsSpeed per second, so from 0 it reaches
        /// 1 in 0.5 s. Pressing against the current sign first resets the axis to 0, so the
        /// direction reverses at once. When up and down are both held, down runs second and resets
        /// the axis to 0 each frame, leaving it at minus one frame's step.
        /// </summary>
        void Update()
        {
            if (upButton.isPressed)
            {
                if (InputManager.yAxis < 0)
                {
                    InputManager.yAxis = 0;
                }
                // Stopping the inertia keeps a coroutine from an earlier release from pulling the
                // value down while the button is held.
                SingletonBase<InputManager>.Instance.StopYAxisInertia();
                InputManager.yAxis += mobileControlsSpeed * Time.deltaTime;
                InputManager.yAxis = Mathf.Clamp(InputManager.yAxis, -1, 1);
            }

            if (downButton.isPressed)
            {
                if (InputManager.yAxis > 0)
                {
                    InputManager.yAxis = 0;
                }
                SingletonBase<InputManager>.Instance.StopYAxisInertia();
                InputManager.yAxis -= mobileControlsSpeed * Time.deltaTime;
                InputManager.yAxis = Mathf.Clamp(InputManager.yAxis, -1, 1);
            }

            if (rightButton.isPressed)
            {
                if (InputManager.xAxis < 0)
                {
                    InputManager.xAxis = 0;
                }
                SingletonBase<InputManager>.Instance.StopXAxisInertia();
                InputManager.xAxis += mobileControlsSpeed * Time.deltaTime;
                InputManager.xAxis = Mathf.Clamp(InputManager.xAxis, -1, 1);
            }

            if (leftButton.isPressed)
            {
                if (InputManager.xAxis > 0)
                {
                    InputManager.xAxis = 0;
                }
                SingletonBase<InputManager>.Instance.StopXAxisInertia();
                InputManager.xAxis -= mobileControlsSpeed * Time.deltaTime;
                InputManager.xAxis = Mathf.Clamp(InputManager.xAxis, -1, 1);
            }
        }
    }


}

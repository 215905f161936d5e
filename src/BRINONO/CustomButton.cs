/*
 * Tracks whether the pointer is held on this UI element and raises plain C# events on press and
 * release, so listeners can time a long press between the two.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRINONO
{
    //Press button for a longer time
    public class CustomButton : UnityEngine.MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public delegate void CustomButtonEvent();
        public event CustomButtonEvent CustomButtonDownEvent;
        public event CustomButtonEvent CustomButtonUpEvent;

        /// <summary>
        /// Set true on pointer down and false on pointer up, so it stays true for as long as the
        /// press lasts.
        /// </summary>
        public bool isPressed { get; private set; }

        private Button _button;
        /// <summary>
        /// Looks up the Button on the same GameObject on first access and caches it. When none is
        /// found, it calls ExtensionMethods.NotFoundError on every access.
        /// </summary>
        protected Button button
        {
            get
            {
                if (_button == null)
                {
                    _button = GetComponent<Button>();
                }

                if (_button == null)
                {
                    ExtensionMethods.NotFoundError(typeof(Button), GetType());
                }
                return _button;
            }
            set
            {
                _button = value;
            }
        }

        //To Prevent Memory-Leaks
        void OnDestroy()
        {
            // Clearing the events drops every subscriber, so the destroyed button holds no
            // references to listener objects.
            CustomButtonDownEvent = null;
            CustomButtonUpEvent = null;
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            isPressed = true;
            // The null check skips the raise when nobody has subscribed.
            if (CustomButtonDownEvent != null) CustomButtonDownEvent();
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            isPressed = false;
            if (CustomButtonUpEvent != null) CustomButtonUpEvent();
        }
        /// <summary>
        /// Enter and exit do nothing; they only satisfy the implemented interfaces.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}

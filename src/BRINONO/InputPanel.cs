/*
 * Receives presses and releases on a UI element and republishes them as static events carrying the
 * screen position, which InputManager turns into drag input. On mobile it keeps pointerIDs in
 * press order, so the last entry is the newest finger; on desktop it tracks a single pressed flag.
 * Any release also hides the most recently registered popup object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRINONO
{
    public class InputPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool pointerDown;
        public List<int> pointerIDs = new List<int>();
        /// <summary>
        /// Popups to close on a release; each release closes only the last one added.
        /// </summary>
        private List<GameObject> hideGameObjectWhenClickedOutsideList = new List<GameObject>();

        public delegate void PointerEvent(Vector2 position);
        public static event PointerEvent PointerUp;
        public static event PointerEvent PointerDown;

        public void AddGameObjectToHideList(GameObject g)
        {
            if (g == null)
            {
                return;
            }

            hideGameObjectWhenClickedOutsideList.Add(g);
        }

        public void RemoveGameObjectFromHideList(GameObject g)
        {
            if(g == null)
            {
                return;
            }

            hideGameObjectWhenClickedOutsideList.Remove(g);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (Init.isMobile)
            {
                int id = eventData.pointerId;
                // The ID is appended before PointerDown fires, so handlers already see the new
                // finger as the newest.
                pointerIDs.Add(id);
            }

            pointerDown = true;
            if (PointerDown != null)
            {
                PointerDown(eventData.position);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // On mobile, pointerDown stays true after a release; the mobile input path counts
            // pointerIDs instead. Remove drops only the first matching ID.
            if (Init.isMobile)
            {

                int id = eventData.pointerId;
                pointerIDs.Remove(id);
                if (PointerUp != null)
                {
                    PointerUp(eventData.position);
                }
            }
            else
            {
                pointerDown = false;
                if (PointerUp != null)
                {
                    PointerUp(eventData.position);
                }
            }

            // LastOrDefault gives null on an empty list, so a release with nothing registered
            // closes nothing.
            var lastItem = hideGameObjectWhenClickedOutsideList.LastOrDefault();
            if(lastItem != null)
            {
                lastItem.gameObject.SetActive(false);
                hideGameObjectWhenClickedOutsideList.Remove(lastItem);
            }
        }

        void OnDestroy()
        {
            // Clearing the static events also drops subscribers on other objects, such as
            // InputManager.
            PointerUp = null;
            PointerDown = null;
        }
    }
}

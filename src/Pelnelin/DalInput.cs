/*
 * Wraps single-pointer input across platforms: on mobile it reads only the first touch, elsewhere
 * the left mouse button. Presses that begin over UI are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelnelin
{
    public static class DalInput
    {
        public static bool IsOnUI(int fingerId = -1)
        {
            if (EventSystem.current != null)
            {
                // -1 asks the EventSystem about the mouse pointer, while touches need their own
                // finger id.
                if (fingerId == -1)
                {
                    return EventSystem.current.IsPointerOverGameObject();
                }
                else
                {
                    return EventSystem.current.IsPointerOverGameObject(fingerId);
                }
            }
            // With no EventSystem in the scene, nothing counts as UI.
            return false;
        }

        public static bool IsFingerDown()
        {
            if (Application.isMobilePlatform)
            {
                return Input.touchCount > 0 && !IsOnUI(Input.GetTouch(0).fingerId) && Input.GetTouch(0).phase == TouchPhase.Began;
            }
            else
            {
                return !IsOnUI() && Input.GetMouseButtonDown(0);
            }
        }

        public static bool IsFingerUp()
        {
            if (Application.isMobilePlatform)
            {
                // Unlike IsFingerDown, there is no UI check here, so a release is reported even
                // over a UI element.
                return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
            }
            else
            {
                return Input.GetMouseButtonUp(0);
            }
        }

        public static Vector2 FingerScreenPos()
        {
            if (Application.isMobilePlatform)
            {
                // Returns Vector2.zero when no finger is touching.
                return Input.touchCount > 0 ? Input.GetTouch(0).position : Vector2.zero;
            }
            else
            {
                return Input.mousePosition;
            }
        }
    }
}

// Host helper (no Unity counterpart): delivers a player's pointer down/up/click/enter/exit to a UI object as Unity's input module does.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        // The press in progress: Down starts it, Up releases it, Click ends it.
        static PointerEventData s_Press;
        static GameObject s_PressTarget;

        // Whether a ray at the object would reach it, as Unity's GraphicRaycaster decides: the object is active,
        // no CanvasGroup on it or above it (up to one that ignores its parent groups) blocks raycasts, and when
        // it has Graphics, one of them is enabled and a raycast target. An object with no Graphic counts as hit.
        public static bool IsReachable(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            Graphic[] graphics = target.GetComponents<Graphic>();
            if (graphics.Length > 0)
            {
                bool any = false;
                foreach (Graphic g in graphics)
                {
                    if (g.isActiveAndEnabled && g.raycastTarget)
                    {
                        any = true;
                        break;
                    }
                }
                if (!any)
                {
                    return false;
                }
            }
            return CanvasGroup.AllowsRaycasts(target.transform);
        }

        static PointerEventData NewData(GameObject target)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.pointerId = -1;
            data.button = PointerEventData.InputButton.Left;
            data.position = Input.mousePosition;
            data.pointerEnter = target;
            return data;
        }

        public static bool Enter(GameObject target)
        {
            if (!IsReachable(target))
            {
                return false;
            }
            return ExecuteEvents.ExecuteHierarchy(target, NewData(target), ExecuteEvents.pointerEnterHandler) != null;
        }

        public static bool Exit(GameObject target)
        {
            if (target == null)
            {
                return false;
            }
            return ExecuteEvents.ExecuteHierarchy(target, NewData(target), ExecuteEvents.pointerExitHandler) != null;
        }

        // Pointer down: to the first down handler up from the target; the press then belongs to it, or else to
        // the first click handler up from the target.
        public static bool Down(GameObject target)
        {
            s_Press = null;
            s_PressTarget = null;
            if (!IsReachable(target))
            {
                return false;
            }
            PointerEventData data = NewData(target);
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;
            data.rawPointerPress = target;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            bool delivered = pressed != null;
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            }
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;
            data.pointerPress = pressed;
            s_Press = data;
            s_PressTarget = target;
            return delivered;
        }

        // Pointer up: to the object that took the press (or, with no press, the first up handler up from the target).
        public static bool Up(GameObject target)
        {
            if (s_Press != null)
            {
                s_Press.position = Input.mousePosition;
                return ExecuteEvents.Execute(s_Press.pointerPress, s_Press, ExecuteEvents.pointerUpHandler);
            }
            if (!IsReachable(target))
            {
                return false;
            }
            return ExecuteEvents.ExecuteHierarchy(target, NewData(target), ExecuteEvents.pointerUpHandler) != null;
        }

        // Click: after a press, only when the release is over the same click handler that took the press, as Unity;
        // with no press, to the first click handler up from the target.
        public static bool Click(GameObject target)
        {
            PointerEventData data = s_Press;
            GameObject pressTarget = s_PressTarget;
            s_Press = null;
            s_PressTarget = null;
            if (!IsReachable(target))
            {
                return false;
            }
            GameObject handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (handler == null)
            {
                return false;
            }
            if (data == null || pressTarget == null)
            {
                data = NewData(target);
                data.eligibleForClick = true;
                data.pointerPress = handler;
                data.rawPointerPress = target;
                data.pressPosition = data.position;
                data.clickCount = 1;
                data.clickTime = Time.unscaledTime;
            }
            if (data.pointerPress != handler || !data.eligibleForClick)
            {
                return false;
            }
            bool delivered = ExecuteEvents.Execute(handler, data, ExecuteEvents.pointerClickHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            return delivered;
        }

        // Down, up and click on the same object, as one tap; true when any handler took part.
        public static bool Tap(GameObject target)
        {
            bool down = Down(target);
            bool up = Up(target);
            bool click = Click(target);
            return down || up || click;
        }
    }
}

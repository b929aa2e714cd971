/*
 * Receives pointer down, up, click, enter and exit events from Unity's EventSystem on this object.
 * Each event is forwarded, with this GameObject and the event data, to the matching delegate field
 * when one is set. Get returns the object's existing listener or adds one. The delegates are plain
 * public fields, so assigning one replaces the previous handler; AutoUIInjectFactory assigns
 * OnClickDelegate this way.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 指针事件监听：按下、抬起、点击、进入、离开都转给对应的委托
    /// </summary>
    public class EventTriggerListener : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

        public PointerDelegate OnDownDelegate;
        public PointerDelegate OnUpDelegate;
        public PointerDelegate OnClickDelegate;
        public PointerDelegate OnEnterDelegate;
        public PointerDelegate OnExitDelegate;

        /// <summary>
        /// 取得物体上的监听，没有就加上
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            var listener = go.GetComponent<EventTriggerListener>();
            return null != listener ? listener : go.AddComponent<EventTriggerListener>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (null != OnDownDelegate)
            {
                OnDownDelegate(gameObject, eventData);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (null != OnUpDelegate)
            {
                OnUpDelegate(gameObject, eventData);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (null != OnClickDelegate)
            {
                // Passing its own GameObject lets AutoInjectUI.OnClick find this listener again
                // and use it as the key for the bound action.
                OnClickDelegate(gameObject, eventData);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (null != OnEnterDelegate)
            {
                OnEnterDelegate(gameObject, eventData);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (null != OnExitDelegate)
            {
                OnExitDelegate(gameObject, eventData);
            }
        }
    }
}

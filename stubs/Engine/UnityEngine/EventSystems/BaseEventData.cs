// Stand-in for UnityEngine.EventSystems' BaseEventData: event data that a handler can mark as used.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        bool m_Used;

        public BaseEventData(EventSystem eventSystem)
        {
            currentEventSystem = eventSystem;
        }

        public EventSystem currentEventSystem { get; private set; }

        public bool used
        {
            get { return m_Used; }
        }

        public virtual void Use()
        {
            m_Used = true;
        }

        public virtual void Reset()
        {
            m_Used = false;
        }
    }
}

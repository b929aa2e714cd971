// Stand-in for UnityEngine.UI's Selectable: the interactable flag and pointer state shared by buttons, toggles and fields.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Tracks the interactable flag and left-button and hover pointer state. Unlike Unity's
    /// Selectable, a press selects nothing in the EventSystem and applies no colour or sprite
    /// transition.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        bool m_Interactable = true;

        bool m_PointerDown;
        bool m_PointerInside;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        protected bool isPointerDown
        {
            get { return m_PointerDown; }
        }

        protected bool isPointerInside
        {
            get { return m_PointerInside; }
        }

        // Interactable, and allowed by every CanvasGroup above it, as Unity.
        public virtual bool IsInteractable()
        {
            return m_Interactable && CanvasGroup.AllowsInteraction(transform);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_PointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_PointerDown = false;
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            m_PointerInside = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            m_PointerInside = false;
        }

        protected override void OnDisable()
        {
            m_PointerDown = false;
            m_PointerInside = false;
            base.OnDisable();
        }
    }
}

// Stand-in for UnityEngine.UI's Image: a sprite with its draw type and fill amount.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        Sprite m_Sprite;
        Type m_Type = Type.Simple;
        float m_FillAmount = 1f;
        Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // An Image on a blank placeholder prefab shows a blank sprite, as a prefab's Image shows its art.
        internal override void InitOnPlaceholder()
        {
            if (m_Sprite == null)
            {
                m_Sprite = Sprite.Create(null, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            }
        }

        // Sizes the rect to the sprite's own size, as Unity does.
        public override void SetNativeSize()
        {
            Sprite drawn = overrideSprite;
            if (drawn != null)
            {
                rectTransform.sizeDelta = drawn.rect.size;
            }
        }

        // The sprite drawn: the override when one is set, else sprite.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

    }
}

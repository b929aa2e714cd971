// Stand-in for UnityEngine.UI's RawImage: a texture shown with a UV rectangle.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        Texture m_Texture;
        Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            // Only stores it; Unity also marks vertices and material dirty.
            set { m_Texture = value; }
        }

    }
}

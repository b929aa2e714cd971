/*
 * Extension that turns a whole Texture2D into a Sprite.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 图片工具
    /// </summary>
    public static class TextureHelper
    {
        /// <summary>
        /// 整张图片做成Sprite，中心为轴心
        /// </summary>
        public static Sprite ToSprite(this Texture2D texture)
        {
            if (null == texture)
            {
                return null;
            }
            // The rect covers the whole texture and the pivot is its centre; a null texture yields
            // null instead of an exception.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}

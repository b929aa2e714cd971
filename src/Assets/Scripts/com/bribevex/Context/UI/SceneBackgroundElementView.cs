/*
 * Shows a background split into two images, taking the left sprite from the given id and the right
 * one from the next enum value.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class SceneBackgroundElementView : AutoInjectUI
    {
        [AutoUIInject] public Image BackgroundLeft;

        [AutoUIInject] public Image BackgroundRight;

        public void SetBackground(SpriteId spriteId)
        {
            SpriteId left = spriteId;
            // For an id of value N, the right half uses N+1. Each half is set only when its id is
            // a defined enum member, so a last id with no successor leaves the right image
            // unchanged.
            SpriteId right = spriteId + 1;

            if (TypeUtils.IsEnumDefined(left))
            {
                RSpriteLoader.SetSprite(BackgroundLeft,left);
            }

            if (TypeUtils.IsEnumDefined(right))
            {
                RSpriteLoader.SetSprite(BackgroundRight,right);
            }

        }
    }
}

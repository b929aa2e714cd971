/*
 * Fills a box element with a sprite, a text label and an optional particle effect through Refresh.
 * Its fields are bound by AutoUIInject attributes, and the click listener's attribute is given
 * Box's name. Each Refresh call rewires the click, swaps the sprite, sets the text and toggles the
 * effect.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.FuBen
{
    public class UIBoxProgressElement : AutoInjectUI
    {
        [AutoUIInject()]
        public Image Box;

        [AutoUIInject(nameof(Box))]
        public EventTriggerListener Click;

        [AutoUIInject()]
        public Text Count;

        [AutoUIInject("UIFX_ChouKa_BaoXiang_1")]
        public GameObject ZhaoMuJiFenEffect;

        public void Refresh(SpriteId boxSpriteId, bool isShowEffect, string showText, Action clickBox)
        {
            // Assigning rather than adding replaces any earlier handler, so only the latest
            // clickBox runs. The click's own arguments are ignored.
            this.Click.OnClickDelegate = (go, data) =>
            {
                clickBox();
            };

            RSpriteLoader.SetSprite(this.Box, boxSpriteId);

            this.Count.text = showText;

            GameObjectHelper.SetActiveSilent(ZhaoMuJiFenEffect, isShowEffect);
            if (isShowEffect)
            {
                // Order-in-layer is reapplied only when the effect is turned on.
                this.ZhaoMuJiFenEffect.GetComponent<SetOrderInLayerComponent>().AutoSet();
            }

        }
    }
}

/*
 * Shows a scrollable list of localized text lines chosen by a message type. The type comes from
 * show parameter 0, falling back to Warning. A static table maps each type to a language id, and
 * that entry's text is split on '|' into one segment per line. The segments fill a fixed array of
 * text slots in order: surplus slots are hidden and surplus segments are dropped. The content is
 * then laid out again.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class MessageTextBoxUIView : UIBaseUIView
    {
        public enum MessageTextBoxType
        {
            CenterCity,
            Warning,
            MingJiang_Warning,
            ZhuangJiaConster_Warning,
            BossMaQiNuo_Warning,
            TankZhiHuan,
            NvShen,
            JiFenDuiHuan,
            World,
            YuanShuai,
            ZhenYing,
            TeJiZhiHuan,
            FanJiZhan,
            BeiSai,
            KuaFuSai,
            ZhanDiRanking,
            TuanXiao,
            JiaLiNingGuiZeShuoMing,
            JiaLiNingChanLiangAdd,
            BattlefieldAdviser,
            QuartetForHegemony
        }
        
        [AutoUIInject]
        public EventTriggerListener Quit;
        
        [AutoUIInject("Panel/Scroll View/Viewport/Content")]
        public RectTransform Content;
        
        [AutoUIInject("Panel/Scroll View/Viewport/Content/WarningTipText?", 0, 2)]
        public Text[] WarningTipTexts;

        /// <summary>
        /// Every enum member has an entry; CenterCity, YuanShuai and ZhenYing share the same id.
        /// </summary>
        public static Dictionary<MessageTextBoxType, int> LanguageIds = new Dictionary<MessageTextBoxType, int>
        {
            { MessageTextBoxType.CenterCity, 44025},
            { MessageTextBoxType.Warning, 44007},
            { MessageTextBoxType.MingJiang_Warning, 44008},
            { MessageTextBoxType.ZhuangJiaConster_Warning, 44010},
            { MessageTextBoxType.BossMaQiNuo_Warning, 44009},
            { MessageTextBoxType.TankZhiHuan, 44011},
            { MessageTextBoxType.NvShen, 44015},
            { MessageTextBoxType.JiFenDuiHuan, 44012},
            { MessageTextBoxType.World, 44013},
            { MessageTextBoxType.YuanShuai, 44025},
            { MessageTextBoxType.ZhenYing, 44025},
            { MessageTextBoxType.TeJiZhiHuan, 44017},
            { MessageTextBoxType.FanJiZhan, 44022},
            { MessageTextBoxType.BeiSai, 44018},
            { MessageTextBoxType.KuaFuSai, 44019},
            { MessageTextBoxType.ZhanDiRanking, 44023},
            { MessageTextBoxType.TuanXiao, 44024},
            { MessageTextBoxType.JiaLiNingGuiZeShuoMing, 44026},
            { MessageTextBoxType.JiaLiNingChanLiangAdd, 44027},
            { MessageTextBoxType.BattlefieldAdviser, 44028},
            { MessageTextBoxType.QuartetForHegemony, 44033},
        };

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var type = ShowParams.GetParam(0, MessageTextBoxType.Warning);
            SetText(type);
        }

        public void SetText(MessageTextBoxType type)
        {
            // A type with no entry, such as a cast integer, logs an error and leaves the texts as
            // they were.
            if (!LanguageIds.ContainsKey(type))
            {
                LogManager.LogError("LanguageIds not type: ", type, "  please add!!");
                return;
            }

            var contents = LanguageManager.ToContent(LanguageIds[type]).Split('|');
            
            // Example: three slots and the text "A|B" give segments A and B in slots 0 and 1, and
            // slot 2 hidden.
            for (int i = 0; i < WarningTipTexts.Length; i++)
            {
                if (i < contents.Length)
                {
                    LanguageManager.SetText(WarningTipTexts[i], contents[i]);
                }
                // Visibility is set for every slot, so lines shown by an earlier longer message
                // are hidden again.
                WarningTipTexts[i].gameObject.SetActiveSilent(i < contents.Length);
            }
            
            // Runs only after all slots are filled and toggled, so the layout uses the final set
            // of active lines.
            Content.SortChildrenPositionVertically(true);
        }
    }
}

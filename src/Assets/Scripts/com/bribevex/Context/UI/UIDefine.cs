/*
 * Maps each screen name to its view class and to the UI canvas object, and defines how screens
 * open and how long they stay cached. The assembly that declares UIView is scanned once for
 * non-abstract UIView subclasses named <Name>UIView, and the result is kept in s_ViewTypes.
 * NameDefineDict builds its name → (type, canvas) table from that scan. It rebuilds the table
 * whenever UIModel reports a different canvas object or the table is empty, so a new canvas is
 * picked up without scanning the assembly again.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 界面的定义：名字、打开方式、缓存时间，以及名字对应的界面类型
    /// </summary>
    public static class UIDefine
    {
        /// <summary>
        /// 界面名字：界面类是名字加UIView
        /// </summary>
        public enum Name
        {
            /// <summary>
            /// Numbering starts at 1, so a Name of 0 matches no declared member and never gets a
            /// view class.
            /// </summary>
            Main = 1,
            Hall,
            Settlement,
            Pause,
            Hint,
            Theme,
            Turntable,
            GetTiLi,
            GetItem,
            GetSomethingSuccess,
            ThenPlay,
            LevelSelect,
            Role,
            RoleTuJian,
            PassRedPacket,
            EditorPanel,
            RedPacketTiXian,
            RedPacketTiXianJiLu,
            ChipMain,
            Login,
            LoginChooseServer,
            CreateHuman,
            SceneLoading,
            MessageBox,
            MessageBox1,
            MessageBox2,
            MessageBox3,
            MessageBoxBuy,
            MessageBoxConnection,
            MessageTextBox,

            // 只被判断、本游戏没有的界面
            GiftInfoTip,
            RoleInfo,
            DressTopicInfo,
            HeadBoxTakeIn,
            Comment,
            RoleDetail,
            SettingShow,
        }

        /// <summary>
        /// 打开方式：全屏界面会隐藏之前的全屏界面，关闭时再打开它；弹出界面叠在当前全屏界面上
        /// </summary>
        public enum OpenType
        {
            FullScreen,
            PopUp,
        }

        /// <summary>
        /// 关闭后缓存的秒数
        /// </summary>
        public enum UICacheType
        {
            /// <summary>
            /// Each value is the number of seconds a closed view stays cached. For example, Normal
            /// keeps it 300 s (5 minutes), and Forever's 864000 s is 10 days.
            /// </summary>
            None = 0,
            Short = 30,
            Normal = 300,
            Long = 1800,
            Forever = 864000,
        }

        private const string ViewTypeSuffix = "UIView";

        /// <summary>
        /// Null until the first GetViewTypes call, then filled once and never cleared.
        /// </summary>
        private static Dictionary<Name, Type> s_ViewTypes;
        private static readonly Dictionary<Name, KeyValuePair<Type, GameObject>> s_NameDefineDict =
            new Dictionary<Name, KeyValuePair<Type, GameObject>>();
        /// <summary>
        /// Holds the canvas the cached table was built with. When UIModel returns a different
        /// object, the table is rebuilt.
        /// </summary>
        private static GameObject s_NameDefineRoot;

        /// <summary>
        /// 名字 → (界面类型, 界面Canvas的父节点)
        /// </summary>
        public static Dictionary<Name, KeyValuePair<Type, GameObject>> NameDefineDict
        {
            get
            {
                // The canvas is read on every access, so the UIModel singleton must be available.
                // Every entry gets this same canvas as its parent.
                var root = Singleton<UIModel>.Instance.UICanvasGo;
                // Even if the scan found no views, the table is rebuilt on every access, and it
                // stays empty each time.
                if (s_NameDefineRoot != root || s_NameDefineDict.Count == 0)
                {
                    s_NameDefineRoot = root;
                    s_NameDefineDict.Clear();
                    foreach (var pair in GetViewTypes())
                    {
                        // Add cannot meet a duplicate here, because the keys come from another
                        // dictionary.
                        s_NameDefineDict.Add(pair.Key, new KeyValuePair<Type, GameObject>(pair.Value, root));
                    }
                }
                return s_NameDefineDict;
            }
        }

        /// <summary>
        /// 程序集里的界面类：名字加UIView、不是抽象类
        /// </summary>
        private static Dictionary<Name, Type> GetViewTypes()
        {
            if (null != s_ViewTypes)
            {
                return s_ViewTypes;
            }
            s_ViewTypes = new Dictionary<Name, Type>();
            // Only the assembly that declares UIView is searched, so view classes in other
            // assemblies are never found.
            foreach (var type in typeof(UIView).Assembly.GetTypes())
            {
                // The suffix check is ordinal and case-sensitive. For example, HallUIView passes,
                // while an abstract base or a class named HallUiView is skipped.
                if (type.IsAbstract || !typeof(UIView).IsAssignableFrom(type) || !type.Name.EndsWith(ViewTypeSuffix, StringComparison.Ordinal))
                {
                    continue;
                }
                Name name;
                // The parse is case-sensitive, so HallUIView gives the prefix "Hall" and maps to
                // Name.Hall. IsDefined then rejects any parsed value that is not one of the
                // declared members.
                if (Enum.TryParse(type.Name.Substring(0, type.Name.Length - ViewTypeSuffix.Length), false, out name) &&
                    Enum.IsDefined(typeof(Name), name))
                {
                    // Assignment through the indexer means a later class with the same prefix, for
                    // example one in another namespace, silently replaces the earlier one instead
                    // of throwing.
                    s_ViewTypes[name] = type;
                }
            }
            return s_ViewTypes;
        }
    }
}

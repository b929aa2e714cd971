/*
 * Starts the red packet feature on an envelope view that is already loaded. Init uses
 * RedPacketManager.Instance or, when the view carries no manager, adds one to its root by
 * reflection, filling its fields from PrefabBindings and wiring two buttons. It then sets logging
 * and the open-trigger interval and calls the manager's Init with a RedPacketListenerCustom.
 * CheckRedPackage forwards to the manager once one exists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.bribevex.Common;
using com.bribevex.nativecode;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 红包入口：启动 RedPacketManager，检查红包，以及下一个红包的提示开关
    /// </summary>
    public static class RedPacket
    {
        /// <summary>
        /// 下一个红包是否弹出提示
        /// </summary>
        public static bool NextRedPackageIsHint = true;

        /// <summary>
        /// 下一个红包是否播放提示音
        /// </summary>
        public static bool NextRedPackageIsHintAudio = true;

        /// <summary>
        /// 新请求到的红包是否弹出
        /// </summary>
        public static bool NewRedPackageIsPlayFace = true;

        /// <summary>
        /// 已有的未开红包是否弹出
        /// </summary>
        public static bool OldRedPackageIsPlayFace = true;

        /// <summary>
        /// 红包界面（RedEnvelope1预制体）加载后调用：启动 RedPacketManager，向红包服务器请求红包信息
        /// </summary>
        public static void Init()
        {
            RedPacketManager manager = RedPacketManager.Instance;
            if (manager == null)
            {
                // The root is found by the last segment of the view's resource path, so the
                // instance must carry the prefab's name, as RInstancePrefabLoader names its
                // clones; GameObject.Find also ignores inactive objects.
                GameObject root = GameObject.Find(System.IO.Path.GetFileName(PathUtils.RedEnvelopeElementViewResourcePath));
                if (root == null)
                {
                    Debug.LogError("RedPacket.Init: 红包界面未加载");
                    return;
                }
                manager = AttachManager(root);
            }
            // The settings are applied before manager.Init is called, on an existing manager and
            // on a newly attached one alike.
            manager.IsOpenLog(NativeCodeGlobalInterface.IsDebug());
            manager.SetWaitOpenTriggerInterval(ConfigManager.AppInfoConfig.GetAppRedTime());
            manager.Init(new RedPacketListenerCustom());
        }

        /// <summary>
        /// 有未开的红包则按间隔再次弹出，没有则按间隔请求新红包
        /// </summary>
        public static void CheckRedPackage()
        {
            // Without a manager instance the check is skipped silently.
            if (RedPacketManager.Instance != null)
            {
                RedPacketManager.Instance.CheckRedPacket();
            }
        }

        #region 红包界面预制体的绑定
        // RedEnvelope1 预制体根节点上的 RedPacketManager 及其序列化字段所指的子节点。
        // 预制体没有带上组件时（空白占位预制体），按此表挂上组件、连好字段，与预制体中的一致。
        private static readonly Dictionary<string, string[]> PrefabBindings = new Dictionary<string, string[]>()
        {
            { "mask", new[] { "Mask" } },
            { "RedEnvelope", new[] { "RedEnvelope" } },
            { "getAD", new[] { "GetAD" } },
            { "getAdButton", new[] { "GetAD" } },
            { "getCash", new[] { "GetCash" } },
            { "getCashButton", new[] { "GetCash" } },
            { "cashNum", new[] { "GetCash/CashNum" } },
            { "cashRecordBtn", new[] { "GetCash/CashRecord" } },
            { "waitOpen", new[] { "WaitOpen" } },
            { "waitOpenClickButton", new[] { "WaitOpen/Open" } },
            { "waitOpenCloseButton", new[] { "WaitOpen/Close" } },
            { "getRedPacketTip1", new[] { "WaitOpen/Tip" } },
            { "waitOpenDesc", new[] { "WaitOpen/Desc" } },
            { "haveOpen", new[] { "HaveOpen" } },
            { "haveOpenCloseButton", new[] { "HaveOpen/Close" } },
            { "getRedPacketTip2", new[] { "HaveOpen/Tip" } },
            { "currRedNum", new[] { "HaveOpen/CurrRedNum" } },
            { "allRedNum", new[] { "HaveOpen/AllRedNum" } },
            { "haveOpenGetCashButton", new[] { "HaveOpen/TiXian" } },
            { "getCashRecordButton", new[] { "HaveOpen/CashRecord" } },
            { "haveOne", new[] { "HaveOne" } },
            { "cashTips", new[] { "CashTips" } },
            { "closeCashTipsButton", new[] { "CashTips/Panel/Close" } },
            { "cashMaxNumTexts", new[] { "GetCash/Limit", "FillInfo/Amount", "CashTips/Panel/Tip" } },
            { "fillInfo", new[] { "FillInfo" } },
            { "nameInput", new[] { "FillInfo/Name" } },
            { "acountInput", new[] { "FillInfo/Account" } },
            { "phoneInput", new[] { "FillInfo/Phone" } },
            { "subFillInfoButton", new[] { "FillInfo/Submit" } },
            { "closeFillInfoButton", new[] { "FillInfo/Close" } },
            { "SubInfo", new[] { "SubInfo" } },
            { "closeSubInfoButton", new[] { "SubInfo/Close" } },
            { "acountText", new[] { "SubInfo/Account" } },
            { "idText", new[] { "SubInfo/OrderId" } },
            { "cashRecord", new[] { "CashRecord" } },
            { "closeCashRecordButton", new[] { "CashRecord/Close" } },
            { "recordID", new[] { "CashRecord/OrderId" } },
            { "recordDate", new[] { "CashRecord/Date" } },
            { "recordCashNum", new[] { "CashRecord/Amount" } },
            { "CashRecordShenHeZhong", new[] { "CashRecord/ShenHeZhong" } },
        };

        /// <summary>
        /// Reproduces the prefab's setup on a bare root: adds the component while the root is
        /// inactive, fills fields from PrefabBindings, and adds the two click listeners the prefab
        /// wires in the Inspector.
        /// </summary>
        private static RedPacketManager AttachManager(GameObject root)
        {
            // The original active state is remembered and restored at the end, so an inactive root
            // stays inactive and its manager wakes only when the root is activated later.
            bool active = root.activeSelf;
            // 先停用，使 Awake 在字段连好之后才执行
            root.SetActive(false);
            RedPacketManager manager = root.AddComponent<RedPacketManager>();
            // NonPublic is included so that private fields named in PrefabBindings are filled too.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (FieldInfo field in typeof(RedPacketManager).GetFields(flags))
            {
                string[] paths;
                if (PrefabBindings.TryGetValue(field.Name, out paths))
                {
                    // Keys are RedPacketManager field names and values are child paths under the
                    // root. A field with several paths is an array and gets one element per path;
                    // for example, cashMaxNumTexts gets three. GetAD and GetCash each appear under
                    // two fields, so one node fills each field with whatever type that field
                    // declares. Fields that are neither listed nor strings keep their default
                    // values.
                    field.SetValue(manager, Resolve(root.transform, paths, field.FieldType));
                }
                else if (field.FieldType == typeof(string) && field.GetValue(manager) == null
                         && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
                {
                    // 序列化的字符串字段在预制体里是空串
                    field.SetValue(manager, string.Empty);
                }
            }
            // 预制体中 GetCash、GetAD 按钮的点击事件（在 Inspector 里连到管理器）
            ((Button)Resolve(root.transform, PrefabBindings["getCashButton"], typeof(Button))).onClick.AddListener(manager.GetCashHandler);
            ((Button)Resolve(root.transform, PrefabBindings["getAdButton"], typeof(Button))).onClick.AddListener(() => manager.GetADHandler(true));
            // Reactivating a root that was active runs the manager's Awake now, with every listed
            // field already set.
            root.SetActive(active);
            return manager;
        }

        /// <summary>
        /// Turns a path list into the value a field of the given type needs: an array recurses once
        /// per path into elements of the element type, GameObject returns the node itself, and any
        /// other type returns the node's component of that type.
        /// </summary>
        private static object Resolve(Transform root, string[] paths, Type type)
        {
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, paths.Length);
                for (int i = 0; i < paths.Length; i++)
                {
                    array.SetValue(Resolve(root, new[] { paths[i] }, elementType), i);
                }
                return array;
            }
            // Only the first path is used for a single value; Transform.Find treats slashes as a
            // path below root, so GetCash/CashNum finds CashNum under GetCash.
            Transform node = root.Find(paths[0]);
            if (node == null)
            {
                // A missing node becomes null, so a renamed child leaves its field null instead of
                // stopping the binding; inside an array only that element is null.
                return null;
            }
            if (type == typeof(GameObject))
            {
                return node.gameObject;
            }
            // GetComponent also returns null when the node lacks that component.
            return node.GetComponent(type);
        }
        #endregion
    }
}

/*
 * Process-wide static startup state: which entrance launched the game, the MonoBehaviour that
 * hosts coroutines, and whether the shell may be destroyed.
 */
using System.Collections;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 游戏入口
    /// </summary>
    public enum Entrance
    {
        Game,
    }

    /// <summary>
    /// 场景里用到的标签
    /// </summary>
    public enum Tag
    {
        UIRoot,
        MainCamera,
    }

    /// <summary>
    /// 入口的信息：从哪个入口启动，入口的根节点用来跑协程
    /// </summary>
    public static class ContextEntranceUtils
    {
        public static Entrance Entrance;

        public static MonoBehaviour EntranceRoot;

        /// <summary>
        /// 壳（启动界面）可以销毁了
        /// </summary>
        public static bool CanShellDestory;

        public static Coroutine StaticStartCoroutine(IEnumerator routine)
        {
            // EntranceRoot must be assigned first. Coroutines started here stop when that object
            // is destroyed or deactivated.
            return EntranceRoot.StartCoroutine(routine);
        }
    }
}

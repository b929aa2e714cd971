/*
 * Maps one effect table row's resource path through ITableSerializer.
 */
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 特效表里特效资源的数据
    /// </summary>
    public class EffectDatabase
    {
        public string ResourcePath;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            // Passing the field by ref lets the serializer write the parsed value for lineIndex
            // directly into ResourcePath.
            s.Parse(lineIndex, ref ResourcePath);
        }
    }

    /// <summary>
    /// 场景的子配置
    /// </summary>
    public class SceneSubConfig
    {
        /// <summary>
        /// 战斗站位点类型
        /// </summary>
        public enum CombatPointType
        {
        }
    }
}

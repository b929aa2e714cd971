/*
 * Constants shared by the main logic: the four fly-in directions of a block layer, stored as
 * indices into the editor dropdown, and the right/wrong outcome carried by the check-result
 * signal.
 */
namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 方块层的飞入方向（ChunkData.Direction，编辑器下拉框的下标）
    /// </summary>
    public static class DirectionEnumKind
    {
        public const int Up = 0;
        public const int Down = 1;
        public const int Left = 2;
        public const int Right = 3;
    }

    /// <summary>
    /// 检查结果（CheckResultEffectSignal）
    /// </summary>
    public enum CheckResultType
    {
        Right = 0,
        Wrong = 1,
    }
}

/*
 * The values run from 0 to 7. UITop sits above UI_Max, outside the popup range.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 界面的排序层（与Canvas.sortingLayerName同名）：UI_Base到UI_Max连续，弹出界面依次放到更高一层
    /// </summary>
    public enum SortingLayerType
    {
        Default = 0,
        UI_Base = 1,
        UI_Layer1 = 2,
        UI_Layer2 = 3,
        UI_Layer3 = 4,
        UI_Layer4 = 5,
        UI_Max = 6,
        UITop = 7,
    }
}

/*
 * Holds timing figures for creating one UI prefab and renders them either as a readable log line
 * or as a tab-separated row for a report file.
 */
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class StopWatchPrefabPerReport
    {
        public string GameObjectName;

        /// <summary>
        /// Timing values are stored as given; nothing here sets them or checks their units.
        /// </summary>
        public long InstiateTime;
        public long UiInjectTime;
        public long CreateUIviewTime;
        public long ShowUiTime;
        public long InitAfterShowTime;

        /// <summary>
        /// Names appended to both outputs. AtlasCount is set separately and is not derived from
        /// this list.
        /// </summary>
        public List<string> AtliasNameList = new List<string>();

        public int AtlasCount;

        public bool IsFull;

        public string GetLog()
        {
            string result = string.Empty;
            // Each name gets a +++ prefix, so [a, b] yields +++a+++b, and an empty list adds
            // nothing.
            foreach (string item in AtliasNameList)
            {
                result = result + "+++" + item;
            }

            return "预设体名字[ " + GameObjectName + " ]，实例化时间[ " + InstiateTime + " ]，反射时间[ " + UiInjectTime + " ]，createUIview时间[ " +
                  CreateUIviewTime + " ]，showUI时间[ " + ShowUiTime + " ]，InitAfter时间[ " + InitAfterShowTime + " ]，图集个数个数[ " + AtlasCount + "],所包含所有图集的名字" + result;
        }

        /// <summary>
        /// Header for rows from GetFileContent. It names eight columns, each followed by a tab,
        /// with no column for the atlas names that trail each row.
        /// </summary>
        public static string GetFileHead()
        {
            return "预设体名字\t"
                   + "实例化时间\t "
                   + "反射时间\t"
                   + "createUIview时间\t"
                   + "showUI时间\t"
                   + "InitAfter时间\t"
                   + "总的消耗时间\t"
                   + "图集个数个数\t"
                ;
        }

        public string GetFileContent()
        {
            string result = string.Empty;
            foreach (var item in AtliasNameList)
            {
                result = result + "\t" + item;
            }

            // The total column sums only InitAfterShowTime, UiInjectTime and InstiateTime: 10, 20
            // and 30 give 60 whatever CreateUIviewTime and ShowUiTime hold. Atlas names follow
            // AtlasCount, each prefixed by a tab.
            return
                GameObjectName + "\t"
                               + InstiateTime + "\t"
                               + UiInjectTime + "\t"
                               + CreateUIviewTime + "\t"
                               + ShowUiTime + "\t"
                               + InitAfterShowTime + "\t"
                               + (InitAfterShowTime + UiInjectTime + InstiateTime) + "\t"
                               + AtlasCount + "\t"
                               + result;
        }
    }
}

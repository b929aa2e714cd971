/*
 * Holds one row of the loading text table: a language id whose localized text is exposed as Hint.
 * The column before the id is skipped.
 */
using DataPacker;

namespace com.bribevex.Common
{
    public class TableTemplateLoadingText : TableTemplateBase
    {
        public int HintId;
        /// <summary>
        /// Looked up through LanguageManager on every access, so the text follows the current
        /// language data.
        /// </summary>
        public string Hint => LanguageManager.ToContent(HintId);

        public TableTemplateLoadingText(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref HintId);
        }

        public override void PostImportData()
        {
        }
    }
}

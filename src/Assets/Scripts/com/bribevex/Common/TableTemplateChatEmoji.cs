/*
 * Holds one row of the chat emoji table: an icon name and its escape character, read in that
 * column order after the base fields.
 */
using DataPacker;

namespace com.bribevex.Common
{
    public class TableTemplateChatEmoji : TableTemplateBase
    {
        public string Icon;
        public string EscapeChar;

        public TableTemplateChatEmoji(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref Icon);
            s.Parse(LineIndex, ref EscapeChar);
        }
    }
}

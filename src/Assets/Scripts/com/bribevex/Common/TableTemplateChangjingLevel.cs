/*
 * Holds one row of the changjing level table, which has a single OpenLevel column after the base
 * fields; PostImportData is overridden to do nothing.
 */
using DataPacker;


namespace com.bribevex.Common
{
    public class TableTemplateChangjingLevel : TableTemplateBase
    {
        public int OpenLevel;

        public TableTemplateChangjingLevel(int lineIndex) : base(lineIndex)
        {
        }
        
        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex , ref OpenLevel);
        }
        
        public override void PostImportData()
        {
        }
    }
}

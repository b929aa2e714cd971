/*
 * Holds one row of the level indexes table, which has a single Level column after the base fields;
 * PostImportData is overridden to do nothing.
 */
using DataPacker;


namespace com.bribevex.Common
{
    public class TableTemplateLevelIndexes : TableTemplateBase
    {
        public int Level;

        public TableTemplateLevelIndexes(int lineIndex) : base(lineIndex)
        {
        }
        
        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex , ref Level);
        }
        
        public override void PostImportData()
        {
        }
    }
}

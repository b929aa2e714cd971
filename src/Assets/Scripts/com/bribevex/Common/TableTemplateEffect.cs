/*
 * Holds one row of the effect table: an effect id string used as the enum string and a name used
 * as the comment. The remaining columns are parsed by an EffectDatabase that belongs to the row.
 */
using DataPacker;
using com.bribevex.SDK;

namespace com.bribevex.Common
{
    public class TableTemplateEffect : TableTemplateBase, ITableTemplateEnum
    {
        private string _effectIdString;
        private string _name;

        public readonly EffectDatabase EffectDatabaseValue = new EffectDatabase();

        public TableTemplateEffect(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref _effectIdString);
            s.Parse(LineIndex, ref _name);
            // Called after _name so that EffectDatabase continues reading the same row's columns
            // from where this method stopped.
            EffectDatabaseValue.MapData(s, LineIndex);
        }

        public string EnumString
        {
            get { return _effectIdString; }
        }

        public string Comment
        {
            get { return _name; }
        }
    }
}

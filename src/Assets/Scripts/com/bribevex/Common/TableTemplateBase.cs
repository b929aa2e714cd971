/*
 * Defines how one row of table data is loaded. Each row knows its line and its Id, fills its
 * fields from an ITableSerializer in MapData, and gets PostImportData once all tables have been
 * read. TableTemplateBase reads only the Id column; row classes override MapData to read the rest.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 表格的一行数据
    /// </summary>
    public interface IData
    {
        int TemplateId { get; }

        void PostImportData();
    }

    public interface ITableTemplateBase : IData
    {
        int LineIndex { get; }

        void MapData(ITableSerializer s);
    }

    /// <summary>
    /// 以名字列生成枚举的表格
    /// </summary>
    public interface ITableTemplateEnum
    {
        string EnumString { get; }

        string Comment { get; }
    }

    /// <summary>
    /// 表格模板的基类：第0列是Id
    /// </summary>
    public class TableTemplateBase : ITableTemplateBase
    {
        private int _templateId;

        public int LineIndex { get; private set; }

        public int TemplateId
        {
            get { return _templateId; }
        }

        public TableTemplateBase(int lineIndex)
        {
            LineIndex = lineIndex;
        }

        public virtual void MapData(ITableSerializer s)
        {
            // The Id is parsed by ref straight into the private field, so TemplateId stays 0 until
            // this runs; an override of MapData keeps the Id only if it calls this base version.
            s.Parse(LineIndex, ref _templateId);
        }

        /// <summary>
        /// 所有表格读完后调用
        /// </summary>
        public virtual void PostImportData()
        {
        }
    }
}

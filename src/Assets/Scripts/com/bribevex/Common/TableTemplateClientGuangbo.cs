/*
 * Holds one row of the client guangbo table and keeps a static index of all rows. After the tables
 * are loaded, InitData walks every row of this type and stores it under its TemplateId cast to
 * ClientGuangBoType. It also registers each normal-channel row as a default entry in GuangBoModel.
 * IsInitedData reports whether that index holds anything, and ClearData empties it.
 */
using System.Collections.Generic;
using DataPacker;
using com.bribevex.Context.Game.GuangBo;

namespace com.bribevex.Common
{
    public class TableTemplateClientGuangbo : TableTemplateBase
    {
        public int ContentId;
        public string[] GuangBoTimes;

        public GuangBoDefine.GuangBoChannelType GuangBoChannelType;
        public int Priority;
        public bool IsClientGuangBo;
        public bool IsCanControl;
        /// <summary>
        /// Resolved through LanguageManager on each access rather than cached.
        /// </summary>
        public string Content => LanguageManager.ToContent(ContentId);
        /// <summary>
        /// An empty table leaves this false even after InitData has run.
        /// </summary>
        public static bool IsInitedData => sClientGuangBoDic.Count > 0;
        
        public static readonly Dictionary<GuangBoDefine.ClientGuangBoType, TableTemplateClientGuangbo>
            sClientGuangBoDic = new Dictionary<GuangBoDefine.ClientGuangBoType, TableTemplateClientGuangbo>();
        
        public TableTemplateClientGuangbo(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            // The first column after the base fields is skipped, so ContentId comes from the
            // column after it.
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref ContentId);
            s.Parse(LineIndex, ref GuangBoChannelType, TypeUtils.GetEnumInvalid<GuangBoDefine.GuangBoChannelType>());
            s.Parse(LineIndex, ref Priority);
            s.Parse(LineIndex, ref IsClientGuangBo);
            s.Parse(LineIndex, ref GuangBoTimes);
            s.Parse(LineIndex, ref IsCanControl);
        }

        public override void PostImportData()
        {
        }

        /// <summary>
        /// The static dictionary is cleared first, but DefaultChannelGuangBoInfos is not, so each
        /// call adds the normal-channel entries to it again.
        /// </summary>
        public static void InitData()
        {
            sClientGuangBoDic.Clear();

            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateClientGuangbo>(
                delegate(TableTemplateClientGuangbo tableRow)
                {
                    // Dictionary.Add throws on a duplicate key; the loader keeps only the first
                    // row per id, so keys from one loaded table are distinct.
                    sClientGuangBoDic.Add((GuangBoDefine.ClientGuangBoType) tableRow.TemplateId, tableRow);
                    if (tableRow.GuangBoChannelType == GuangBoDefine.GuangBoChannelType.normal)
                    {
                        Singleton<GuangBoModel>.Instance.DefaultChannelGuangBoInfos.Add(
                            new GuangBoInfo(true, (GuangBoDefine.ClientGuangBoType) tableRow.TemplateId,
                                tableRow.IsCanControl));
                    }
                }, null
            );
        }
        
        /// <summary>
        /// Empties only the static dictionary; entries already added to GuangBoModel remain.
        /// </summary>
        public static void ClearData()
        {
            sClientGuangBoDic.Clear();
        }
    }
}

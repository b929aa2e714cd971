/*
 * Maps table names to row template types and turns unpacked table data into per-type dictionaries
 * of rows keyed by row id. LoadTables unpacks every table and skips names with no registered type
 * or whose type is already in loadedTables. For each valid row it builds one template by
 * reflection from the row index, lets it read its own fields, and stores it under its TemplateId.
 * AllTablePostImportData is meant to run after LoadTables: it calls PostImportData on every loaded
 * row, then refreshes dependent managers spread over several frames.
 */
using System.Collections;
using System.Collections.Generic;
using DataPacker;
using Wintellect.PowerCollections;
using UnityEngine;


namespace com.bribevex.Common
{
    public static class TableLoader
    {
        /// <summary>
        /// Registry from table name to row template type; LoadTables silently ignores a table whose
        /// name is missing here. Each type is built by reflection with a single int row-index
        /// argument, so it needs a constructor of that shape.
        /// </summary>
        public static readonly IDictionary<string, System.Type> s_TableDefines = new Dictionary<string, System.Type>
        {
            {"animation", typeof(TableTemplateAnimation)},
            {"audio", typeof(TableTemplateAudio)},
            {"chat_emoji", typeof(TableTemplateChatEmoji)},
            {"client_guangbo", typeof(TableTemplateClientGuangbo)},
            {"effect", typeof(TableTemplateEffect)},
            {"loading", typeof(TableTemplateLoading)},
            {"loading_text", typeof(TableTemplateLoadingText)},
            {"message_box", typeof(TableTemplateMessageBox)},
            {"model", typeof(TableTemplateModel)},
            {"model_audio", typeof(TableTemplateModelAudio)},
            {"question_level", typeof(TableTemplateQuestionLevel)},
            {"changjing_level", typeof(TableTemplateChangjingLevel)},
            {"skin_level", typeof(TableTemplateSkinLevel)},
            {"level_indexes", typeof(TableTemplateLevelIndexes)},
            {"scene", typeof(TableTemplateScene)},
            {"sprite", typeof(TableTemplateSprite)},
            {"text_dict", typeof(TableTemplateTextDict)},
            {"voice", typeof(TableTemplateVoice)},
            {"role", typeof(TableTemplateRole)},
            {"wrong_text_dict", typeof(TableTemplateWrongTextDict)},
            {"channel", typeof(TableTemplateChannel)},
            {"chiji", typeof(TableTemplateChiji)},
            {"function", typeof(TableTemplateFunction)},
            {"language", typeof(TableTemplateLanguage)},
            {"item", typeof(TableTemplateItem)},
            { "zhuan_pan",typeof(TableTemplateZhuanPan)},
            { "phone_sign",typeof(TableTemplatePhoneSign)},
            { "phone_draw_show",typeof(TableTemplatePhoneDrawShow)},
        };

        /// <summary>
        /// Returns the dictionary's key collection itself, so it reflects the registry rather than
        /// being a snapshot.
        /// </summary>
        public static ICollection<string> AllTableNames
        {
            get { return s_TableDefines.Keys; }
        }

        /// <summary>
        /// Returns null, after logging an error, when the name has no registered type.
        /// </summary>
        public static System.Type TableTemplate(string tableName)
        {
            System.Type tableType = null;
            if (!s_TableDefines.TryGetValue(tableName, out tableType))
            {
                LogManager.LogError("find table error");
            }
            return tableType;
        }

        /// <summary>
        /// Appends one entry per registered, non-empty table to loadedTables. A null unpacker
        /// returns before IsRegisterComplete is set.
        /// </summary>
        public static void LoadTables(TableUnPacker tableUnPacker, IDictionary<System.Type, IDictionary<int, IData>> loadedTables)
        {
            LogManager.Log("Begin Load Tables");
            if (tableUnPacker == null)
                return;

            try
            {
                tableUnPacker.UnpackAll();
                for (int i = 0; i < tableUnPacker.TableCount; ++i)
                {
                    string tableName = tableUnPacker.TableNames[i];
                    if (s_TableDefines.ContainsKey(tableName) == false) continue;
                    System.Type tableType = s_TableDefines[tableName];
                    // A type already present is left untouched, which also keeps the Add at the
                    // end of this loop from throwing on a second call with the same dictionary.
                    if (loadedTables.ContainsKey(tableType))
                        continue;
                    var tableContent = tableUnPacker.TableContents[i];
                    var tableSerializer = new TableSerializer(tableName, tableContent,
                        tableUnPacker.StringCache);
                    // A table with zero rows is logged and gets no entry at all in loadedTables.
                    if (tableSerializer.RowCount <= 0)
                    {
                        LogManager.LogError(tableName, ": invalid row count [", tableSerializer.RowCount, "]");
                        continue;
                    }

                    // This PowerCollections dictionary is sorted by key, so enumerating a table
                    // later yields rows in TemplateId order, not in file order.
                    Wintellect.PowerCollections.OrderedDictionary<int, IData> rowItems = new Wintellect.PowerCollections.OrderedDictionary<int, IData>();
                    for (int j = 0, c = tableSerializer.RowCount; j < c; ++j)
                    {
                        if (tableContent == null || j < 0 || !tableSerializer.CheckRow(j))
                            continue;
                        if (!s_TableDefines.ContainsKey(tableName))
                        {
                            LogManager.LogError("没有注册表格", tableName);
                            continue;
                        }

                        // The row index j becomes the template's LineIndex, which every Parse call
                        // in MapData then uses to address this row.
                        var tableTemplate = ReflectionUtils.New(s_TableDefines[tableName],
                            new object[] {j}) as ITableTemplateBase;
                        if (tableTemplate == null)
                        {
                            LogManager.LogError("没有注册表格", tableName);
                            continue;
                        }

                        tableTemplate.MapData(tableSerializer);
                        // When ids repeat, the first row read wins and later ones are logged and
                        // dropped. For example, if rows 3 and 7 both carry id 100, row 3 is kept.
                        if (rowItems.ContainsKey(tableTemplate.TemplateId))
                        {
                            LogManager.LogError("表格存在相同Id table :", tableName, "  Id: ", tableTemplate.TemplateId);
                        }
                        else
                        {
                            rowItems.Add(new KeyValuePair<int, IData>(tableTemplate.TemplateId, tableTemplate));
                        }
                    }

                    loadedTables.Add(tableType, rowItems);
                }

                // Set on both the success and the exception path, so anything waiting on it is
                // released either way.
                ManagerMediator.DataManager.IsRegisterComplete = true;
            }
            catch (System.Exception e)
            {
                // After an exception, tables added before the failure stay in loadedTables and the
                // remaining tables are not loaded.
                ManagerMediator.DataManager.IsRegisterComplete = true;
                LogManager.LogError(e);
            }
        }

        /// <summary>
        /// Coroutine that does nothing outside play mode. Every row's PostImportData runs before
        /// the text dictionary is re-initialised, and each yield puts the next manager refresh on a
        /// later frame.
        /// </summary>
        public static IEnumerator AllTablePostImportData(IDictionary<System.Type, IDictionary<int, IData>> loadedTables)
        {
            if (Application.isPlaying)
            {
                foreach (var item in loadedTables)
                {
                    foreach (var item1 in item.Value)
                    {
                        item1.Value.PostImportData();
                    }
                }

                ManagerMediator.TextDict.ReInit();

                yield return null;

                ManagerMediator.DailyRefreshTimeManager.OnLoadTable();

                yield return null;
                ManagerMediator.CentreServerDailyRefreshTimeManager.OnLoadTable();

                yield return null;
                TableTemplateSprite.CalcSpriteIndex();

                // The debug-log-in-release flag is copied from client config only after all tables
                // are processed.
                Singleton<LogManager>.Instance.DebugLogInReleaseBuild =
                    ManagerMediator.ConfigManager.ClientConfig.DebugLogInReleaseBuild;
            }
        }
    }
}

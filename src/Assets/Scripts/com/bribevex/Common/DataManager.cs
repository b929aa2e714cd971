/*
 * Loads configuration and packed tables, and serves table rows by row type and Id. RegisterAsync
 * is a coroutine: it loads configs, hands three resource packs in turn to the table loader with
 * one shared map, and then runs the post-import step. Until it finishes, lookups log errors and
 * return null or zero. ConfigManager reads one combined JSON resource plus a separate UI config,
 * replacing anything missing with a new default object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataPacker;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 数据管理器：加载配置与表格，按Id或行号取表格数据
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// Keyed by the row class, so lookups must use the exact type T the loader registered, not
        /// a base type. The inner map goes from row Id to row.
        /// </summary>
        private readonly Dictionary<Type, IDictionary<int, IData>> _loadedTables = new Dictionary<Type, IDictionary<int, IData>>();

        public ConfigManager ConfigManager { get; private set; }

        public bool IsRegisterComplete { get; set; }

        public DataManager()
        {
            ConfigManager = new ConfigManager();
        }

        /// <summary>
        /// 加载配置，再加载PathUtils所列的表格包，最后做表格的后处理
        /// </summary>
        public IEnumerator RegisterAsync()
        {
            ConfigManager.Load();
            // Yielding between steps spreads the loading over several frames.
            yield return null;

            foreach (var packPath in new[] { PathUtils.PublicTableFileResourcePath, PathUtils.ClientTableFileResourcePath, PathUtils.LanguageTableFileResourcePath })
            {
                var pack = Resources.Load<TextAsset>(packPath);
                // A missing pack is logged and skipped, and the remaining packs still load.
                if (null == pack)
                {
                    LogManager.LogError("找不到表格包", packPath);
                    continue;
                }
                TableLoader.LoadTables(new TableUnPacker(pack.bytes), _loadedTables);
                yield return null;
            }

            // Runs only after every pack has been handed to the loader.
            yield return TableLoader.AllTablePostImportData(_loadedTables);
        }

        public T GetTableData<T>(int id) where T : class, IData
        {
            IDictionary<int, IData> table;
            IData data;
            // A missing table and a missing Id both log and return null. A stored row that is not
            // a T also yields null through the as cast.
            if (!_loadedTables.TryGetValue(typeof(T), out table) || !table.TryGetValue(id, out data))
            {
                LogManager.LogError("表格", typeof(T).Name, "没有Id:", id);
                return null;
            }
            return data as T;
        }

        public bool IsTableContainsRow<T>(int id) where T : class, IData
        {
            IDictionary<int, IData> table;
            // Unlike GetTableData, this does not log, so it can be used to probe for a row first.
            return _loadedTables.TryGetValue(typeof(T), out table) && table.ContainsKey(id);
        }

        public int GetTableRowCount<T>() where T : class, IData
        {
            IDictionary<int, IData> table;
            // An unknown table counts as zero rows.
            return _loadedTables.TryGetValue(typeof(T), out table) ? table.Count : 0;
        }

        /// <summary>
        /// 按Id排序后的第line行
        /// </summary>
        public T GetTableDataByLine<T>(int line) where T : class, IData
        {
            IDictionary<int, IData> table;
            // line is zero-based and must be below Count.
            if (!_loadedTables.TryGetValue(typeof(T), out table) || line < 0 || line >= table.Count)
            {
                LogManager.LogError("表格", typeof(T).Name, "没有第", line, "行");
                return null;
            }
            foreach (var data in table.Values)
            {
                if (line-- == 0)
                {
                    return data as T;
                }
            }
            return null;
        }

        /// <summary>
        /// 按Id顺序遍历表格，isBreak返回true时停止
        /// </summary>
        public void TableTemplatesForeach<T>(Action<T> action, Func<T, bool> isBreak = null) where T : class, IData
        {
            IDictionary<int, IData> table;
            if (!_loadedTables.TryGetValue(typeof(T), out table))
            {
                return;
            }
            // Iterating a copy lets the action change the table without breaking the loop.
            foreach (var data in new List<IData>(table.Values))
            {
                var template = data as T;
                // The action runs before isBreak, so the row that stops the loop is still
                // processed.
                action(template);
                if (null != isBreak && isBreak(template))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 配置管理器：所有配置都在PathUtils.AllConfigFileResourcePath里，界面配置在PathUtils.UIConfigResourcePath
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// 所有配置数据文件的内容
        /// </summary>
        [Serializable]
        private class AllConfigData
        {
            public AppInfoConfig AppInfoConfig;
            public ClientConfig ClientConfig;
            public ChannelConfig ChannelConfig;
            public GameConstantsConfig GameConstantsConfig;
            public ServerListConfig ServerListConfig;
            public ClientGameConfig ClientGameConfig;
        }

        public static AppInfoConfig AppInfoConfig { get; private set; }

        public ClientConfig ClientConfig { get; private set; }
        public ChannelConfig ChannelConfig { get; private set; }
        public GameConstantsConfig GameConstantsConfig { get; private set; }
        public ServerListConfig ServerListConfig { get; private set; }
        public ClientGameConfig ClientGameConfig { get; private set; }
        public UIConfig UIConfig { get; private set; }

        public void Load()
        {
            // If the file is missing or its JSON fails to parse, the result is null and defaults
            // are used. Every section below is likewise made non-null.
            var all = Load<AllConfigData>(PathUtils.AllConfigFileResourcePath) ?? new AllConfigData();
            // Static, so SDKConfig reads it through the class without a ConfigManager instance.
            // The latest Load replaces it.
            AppInfoConfig = all.AppInfoConfig ?? new AppInfoConfig();
            // Init runs after the replacement object is assigned, so it also runs on the default.
            AppInfoConfig.Init();
            ClientConfig = all.ClientConfig ?? new ClientConfig();
            ChannelConfig = all.ChannelConfig ?? new ChannelConfig();
            GameConstantsConfig = all.GameConstantsConfig ?? new GameConstantsConfig();
            ServerListConfig = all.ServerListConfig ?? new ServerListConfig();
            ClientGameConfig = all.ClientGameConfig ?? new ClientGameConfig();
            UIConfig = Load<UIConfig>(PathUtils.UIConfigResourcePath) ?? new UIConfig();
        }

        private static T Load<T>(string resourcePath) where T : class
        {
            var asset = Resources.Load<TextAsset>(resourcePath);
            if (null == asset)
            {
                LogManager.LogError("找不到配置", resourcePath);
                return null;
            }
            // Parse failures come back as null from JsonUtil, and Load turns them into defaults.
            return JsonUtil.ImportFromJsonContent(asset.text, typeof(T)) as T;
        }
    }
}

/*
 * Looks up display text from tables. TextDict reads text_dict rows keyed by TextDictType, caches
 * the transformed string, and fills in arguments with string.Format. LanguageManager reads
 * language rows by int id for the language selected in its static LanguageType. Both return an
 * empty string for a missing row instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace com.bribevex.Common
{
    /// <summary>
    /// 文字字典：text_dict表按当前语言取文字，带参数时格式化
    /// </summary>
    public class TextDict
    {
        private readonly Dictionary<TextDictType, string> _texts = new Dictionary<TextDictType, string>();

        /// <summary>
        /// 表格重新加载后清空缓存
        /// </summary>
        public void ReInit()
        {
            _texts.Clear();
        }

        public string GetString(TextDictType type, params object[] args)
        {
            string text;
            // The cache is keyed only by type, so once an entry is cached it is reused until
            // ReInit clears it.
            if (!_texts.TryGetValue(type, out text))
            {
                if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateTextDict>((int)type))
                {
                    LogManager.LogError("text_dict表没有", type);
                    // A missing row is not cached, so each later call for that type looks it up
                    // and logs again.
                    return string.Empty;
                }
                // The string is cached after TransformString, so the transformed form is what
                // later calls format.
                text = ManagerMediator.DataManager.GetTableData<TableTemplateTextDict>((int)type).GetText().TransformString();
                _texts.Add(type, text);
            }

            if (null == args || args.Length == 0)
            {
                return text;
            }

            try
            {
                return string.Format(text, args);
            }
            catch (FormatException e)
            {
                LogManager.LogError("text_dict表格式错误", type, e.Message);
                // On bad placeholders the raw text is returned, so the UI shows the unformatted
                // text rather than nothing.
                return text;
            }
        }
    }

    /// <summary>
    /// 多语言：language表按当前语言取文字
    /// </summary>
    public static class LanguageManager
    {
        /// <summary>
        /// Counted once when the class loads, from the members of LanguageType.
        /// </summary>
        public static readonly int LanguageTypeCount = Enum.GetValues(typeof(LanguageType)).Length;

        public static LanguageType LanguageType { get; set; }

        public static string ToContent(int id)
        {
            if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateLanguage>(id))
            {
                // Unlike TextDict, a missing id here returns an empty string without logging
                // anything.
                return string.Empty;
            }
            return ManagerMediator.DataManager.GetTableData<TableTemplateLanguage>(id).GetContent(LanguageType).TransformString();
        }

        public static void SetText(Text text, string content)
        {
            if (null == text)
            {
                return;
            }
            text.text = content;
        }
    }
}

/*
 * Holds one row of the message box table: an enum name, a target UI name, language ids for title,
 * contents and buttons, and a close flag. MapData reads columns strictly by position, skipping
 * unused ones. The text properties resolve each id through LanguageManager, and Comment shows the
 * localized first content.
 */
using DataPacker;
using com.bribevex.Context.UI;

namespace com.bribevex.Common
{
    public class TableTemplateMessageBox : TableTemplateBase, ITableTemplateEnum
    {
        private string _enumString;

        public UIDefine.Name UIName;
        
        public int TitleId;
        public int Content1Id;
        public int Content2Id;
        public int WarningContentId;
        public int ConfirmTextId;
        public int CancelTextId;
        public bool IsClose;

        public string Title => LanguageManager.ToContent(TitleId);

        public string Content1 => LanguageManager.ToContent(Content1Id);

        public string Content2 => LanguageManager.ToContent(Content2Id);

        public string WarningContent => LanguageManager.ToContent(WarningContentId);

        public string ConfirmText => LanguageManager.ToContent(ConfirmTextId);

        public string CancelText => LanguageManager.ToContent(CancelTextId);

        public TableTemplateMessageBox(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref _enumString);
            s.Parse(LineIndex, ref UIName,TypeUtils.GetEnumInvalid<UIDefine.Name>());
            
            // Parsing is positional, so every SkipField stands for one unused column; two columns
            // are skipped before Content2Id and one before each other id. Adding or removing a
            // skip shifts every later field.
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref TitleId);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref Content1Id);
            s.SkipField(LineIndex);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref Content2Id);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref WarningContentId);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref ConfirmTextId);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref CancelTextId);

            s.Parse(LineIndex, ref IsClose);
        }

        public string EnumString
        {
            get { return _enumString; }
        }

        /// <summary>
        /// Returns the localized Content1 text, so it depends on language data being loaded.
        /// </summary>
        public string Comment {
            get { return Content1; }
        }
    }
}

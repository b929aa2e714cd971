/*
 * Opens a message box described by a message_box table row, found by using the enum value as its
 * id. Each text left null in the parameter is filled from the row. Both button actions are wrapped
 * so that the caller's action runs first, then the UI is closed if the row's IsClose is set. The
 * MessageBox UI receives a fixed array of the unwrapped actions, some texts and the row; any other
 * UI named by the row receives the whole parameter.
 */
using System;
using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// message_box表的行：表格名字列生成的枚举，值就是表格的Id
    /// </summary>
    public enum MessageBoxDictType
    {
        /// <summary>
        /// A value with no matching row logs an error and opens nothing.
        /// </summary>
        MessageBox3 = 1,
    }

    /// <summary>
    /// 打开提示框：文字取自message_box表（参数里给了的优先），按表里的界面打开
    /// </summary>
    public class OpenMessageBoxCommand : UIBaseCommand
    {
        public class CommandParam
        {
            public MessageBoxDictType MessageBoxDictType;
            public Action ConfirmAction;
            public Action CancelAction;
            public string TitleString;
            public string ContentString1;
            public string ContentString2;
            public string WarningString;
            public string ConfirmString;
            public string CancelString;

            public CommandParam()
            {
            }

            /// <summary>
            /// messageStr给出时替换表里的内容
            /// </summary>
            public CommandParam(MessageBoxDictType messageBoxDictType, Action confirmAction = null, Action cancelAction = null,
                string messageStr = null)
            {
                MessageBoxDictType = messageBoxDictType;
                ConfirmAction = confirmAction;
                CancelAction = cancelAction;
                // messageStr fills only the first content line. Execute keeps it and takes the
                // other texts from the row.
                ContentString1 = messageStr;
            }
        }

        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            if (null == Param)
            {
                return;
            }
            var messageBox = ManagerMediator.DataManager.GetTableData<TableTemplateMessageBox>((int)Param.MessageBoxDictType);
            if (null == messageBox)
            {
                LogManager.LogError("message_box表里没有", Param.MessageBoxDictType);
                return;
            }

            // ?? keeps any text the caller supplied, including an empty string; only null falls
            // back to the row.
            Param.TitleString = Param.TitleString ?? messageBox.Title;
            Param.ContentString1 = Param.ContentString1 ?? messageBox.Content1;
            Param.ContentString2 = Param.ContentString2 ?? messageBox.Content2;
            Param.WarningString = Param.WarningString ?? messageBox.WarningContent;
            Param.ConfirmString = Param.ConfirmString ?? messageBox.ConfirmText;
            Param.CancelString = Param.CancelString ?? messageBox.CancelText;

            // 按钮的动作执行后，表里要求关闭的就关闭提示框
            var uiName = messageBox.UIName;
            // The locals hold the original actions. Lambdas reading Param.ConfirmAction after it
            // is replaced below would call themselves.
            var signalManager = SignalManager;
            var confirmAction = Param.ConfirmAction;
            var cancelAction = Param.CancelAction;
            Param.ConfirmAction = () => AfterClick(confirmAction, messageBox.IsClose, signalManager, uiName);
            Param.CancelAction = () => AfterClick(cancelAction, messageBox.IsClose, signalManager, uiName);

            object[] showParams;
            // This array passes cancel, confirm, title, first content, warning and the row, in
            // that order. The second content, confirm and cancel texts and the wrapped actions are
            // not part of it.
            if (UIDefine.Name.MessageBox == uiName)
            {
                // 左边取消，右边确认，界面自己关闭
                showParams = new object[]
                {
                    cancelAction, confirmAction, Param.TitleString, Param.ContentString1, Param.WarningString, messageBox,
                };
            }
            else
            {
                // Other UIs get Param itself, carrying the filled texts and the wrapped actions.
                showParams = new object[] { Param };
            }
            SignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = uiName, ShowParams = showParams });
        }

        /// <summary>
        /// Runs the caller's action and then dispatches the close; a null action only closes. If
        /// the action throws, the close is never dispatched.
        /// </summary>
        private static void AfterClick(Action action, bool isClose, UISignalManager signalManager, UIDefine.Name uiName)
        {
            if (null != action)
            {
                action();
            }
            if (isClose)
            {
                signalManager.CloseUISignal.Dispatch(uiName);
            }
        }
    }
}

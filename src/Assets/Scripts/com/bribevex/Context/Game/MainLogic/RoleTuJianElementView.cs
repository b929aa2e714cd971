/*
 * One cell of the role collection list. Refresh loads the role table row with id dataIndex + 1 and
 * draws its head sprite and level text. When the row's Level is above the player's role level, it
 * greys the icon and shows the lock. The click handler, registered once in OnRegister, uses the
 * row cached by the last Refresh and checks the level again at click time.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 图鉴的一项：role表的一行，头像和等级；未到等级的上锁，点击已解锁的打开角色界面
    /// </summary>
    public class RoleTuJianElementView : AutoInjectUI
    {
        [AutoUIInject("Icon")]
        public Image Icon;

        /// <summary>
        /// Bound to the same Icon node as the image, so tapping the head acts as the button.
        /// </summary>
        [AutoUIInject("Icon")]
        public EventTriggerListener Click;

        [AutoUIInject("Level")]
        public Text Level;

        [AutoUIInject("Lock")]
        public GameObject Lock;

        private TableTemplateRole _tableRow;

        protected override void OnRegister()
        {
            base.OnRegister();

            ViewEventTriggerActions.Add(Click, () =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);

                // A null row counts as locked. For example, a row Level of 5 with a role level of
                // 3 shows the prompt and does not open the screen.
                if (_tableRow == null || _tableRow.Level > Singleton<MainLogicModel>.Instance.Role.Level)
                {
                    UISignalManager.Instance.ShowPromptSignal.Dispatch("未解锁！");
                    return;
                }

                UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.Role,
                    ShowParams = new object[] { _tableRow, false }
                });
            });
        }

        public void Refresh(RoleTuJianUIView view, int dataIndex)
        {
            // Table ids start at 1 and list indices at 0, so index 0 loads row 1.
            _tableRow = ManagerMediator.DataManager.GetTableData<TableTemplateRole>(dataIndex + 1);
            if (_tableRow == null)
            {
                // _tableRow is already set to null at this point, so later clicks report locked
                // while the old visuals stay on screen.
                return;
            }

            var isUnlock = _tableRow.Level <= Singleton<MainLogicModel>.Instance.Role.Level;
            LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.Level2, _tableRow.TemplateId));
            RSpriteLoader.SetSprite(Icon, _tableRow.PlayerHeadSpriteId);
            Icon.color = isUnlock ? Color.white : Color.gray;
            GameObjectHelper.SetActiveSilent(Lock, !isUnlock);
        }
    }
}

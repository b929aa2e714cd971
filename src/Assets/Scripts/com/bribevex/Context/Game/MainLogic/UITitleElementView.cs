/*
 * A title bar that shows stamina (TiLi plus ExtraTiLi over the configured maximum), gold, and a
 * countdown to the next stamina point. Refresh stops any running countdown, has MainLogicModel
 * apply recovered stamina, and redraws. If a recovery end time is set, it registers a per-second
 * callback under the caller's key that repeats the apply-and-redraw step. Close removes that
 * callback and has to run when the view goes away. RefreshValues also calls Close itself once the
 * Unity object is destroyed.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 界面顶部的标题栏：体力（含恢复倒计时）与金币，点加号打开领体力界面
    /// </summary>
    public class UITitleElementView : AutoInjectUI
    {
        [AutoUIInject("TiLi/Value")]
        public Text TiLiValue;

        [AutoUIInject("TiLi/Time")]
        public Text TiLiTime;

        [AutoUIInject("TiLi/Add")]
        public EventTriggerListener AddTiLi;

        [AutoUIInject("Gold/Value")]
        public Text GoldValue;

        private string _countDownKey;

        protected override void OnRegister()
        {
            base.OnRegister();
            ViewEventTriggerActions.Add(AddTiLi, () =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.GetTiLi });
            });
        }

        /// <summary>
        /// 刷新显示，体力没满时以key开始每秒的恢复倒计时
        /// </summary>
        public void Refresh(string key)
        {
            // Runs before the key is replaced, so the old countdown is removed under its own key
            // and repeated Refresh calls never stack timers.
            Close();
            _countDownKey = key;
            var model = Singleton<MainLogicModel>.Instance;
            model.SetTiLiAndStartRecoverTime();
            RefreshValues();
            if (model.Role.RecoverTiLiEndTime > 0)
            {
                // The timer runs for the whole remaining recovery time plus one second. Each tick
                // applies recovery through the model again, not only the digits.
                Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc(_countDownKey, model.RemainRecoverTiLiTime + 1, remainSeconds =>
                {
                    model.SetTiLiAndStartRecoverTime();
                    RefreshValues();
                });
            }
        }

        /// <summary>
        /// 停止倒计时
        /// </summary>
        public void Close()
        {
            if (!string.IsNullOrEmpty(_countDownKey))
            {
                Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(_countDownKey);
                _countDownKey = null;
            }
        }

        private void RefreshValues()
        {
            // Unity's overloaded == makes a destroyed component equal null, so a countdown that
            // outlives the view unregisters itself here.
            if (this == null)
            {
                Close();
                return;
            }
            var model = Singleton<MainLogicModel>.Instance;
            var maxTiLi = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
            LanguageManager.SetText(TiLiValue, (model.Role.TiLi + model.Role.ExtraTiLi) + "/" + maxTiLi);
            LanguageManager.SetText(GoldValue, model.Role.Gold.ToString());

            // The timer text is hidden once stamina reaches the maximum, even if an end time is
            // still set.
            var isRecovering = model.Role.TiLi < maxTiLi && model.Role.RecoverTiLiEndTime > 0;
            TiLiTime.gameObject.SetActive(isRecovering);
            if (!isRecovering)
            {
                return;
            }
            // 下一点体力恢复的剩余时间
            var recoverTime = ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime;
            // The modulo gives the part left for the next point. With 300 s per point and 750 s
            // remaining, remain is 150, shown as 02:30. A non-positive interval uses the raw
            // total, which avoids modulo by zero.
            var remain = recoverTime > 0 ? model.RemainRecoverTiLiTime % recoverTime : model.RemainRecoverTiLiTime;
            LanguageManager.SetText(TiLiTime, string.Format("{0:D2}:{1:D2}", remain / 60, remain % 60));
        }
    }
}

/*
 * Binds MessageBox3UIView's click signal to the inherited OnClick handler during registration, and
 * unbinds it after base teardown.
 */
namespace com.bribevex.Context.UI
{
    using com.bribevex.SDK.UI;

    /// <summary>
    /// 这个界面用于显示简单的确认/取消提示框
    /// </summary>
    public class MessageBox3UIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageBox3UIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.OnClickSignal.RemoveListener(OnClick);
            // This mediator registers no event-trigger map, so the field is simply cleared on
            // removal.
            ViewEventTriggerActions = null;
        }
    }
}

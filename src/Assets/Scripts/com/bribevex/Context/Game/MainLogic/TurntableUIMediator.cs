/*
 * Mediator for TurntableUIView that maps three buttons to actions. Close plays a sound and
 * animation, then after 0.5 seconds closes the UI and unpauses the main game. Start spins through
 * the view. Claiming the reward reads the prize row from the turntable table, opens the
 * GetSomethingSuccess panel with its item and count, then resets the role's turntable count and
 * saves.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class TurntableUIMediator : MainLogicBaseUIMediator
    {
        [Inject]
        public TurntableUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, System.Action>();

            ViewEventTriggerActions.Add(View.CloseTurntable, () =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                View.Animation.Play("UIViewCloseAnimation");
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    SignalManager.ViewSignalManager.MainPauseSignal.Dispatch(false);
                }, 0.5f);
            });

            ViewEventTriggerActions.Add(View.StartTurn, () =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                View.StartTurntableEvent();
            });

            ViewEventTriggerActions.Add(View.RewardButtonClick, () =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);

                // Claims are ignored while the pointer is still spinning or while the reward
                // button is not interactable.
                if (View.Pointer.Spinning)
                    return;

                if (!View.RewardButton.IsInteractable()) return;

                // The table key is the model's turntable index plus one, so index 0 reads row 1. A
                // missing row ends the claim with nothing granted.
                var turntableData = ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(Model.GetTurntableIndex(true) + 1);

                if (turntableData == null) return;

                UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.GetSomethingSuccess,
                    ShowParams = new object[] { turntableData.ItemId, turntableData.Count },
                });

                // The count is zeroed and saved before the view refreshes, so the refresh sees the
                // reward as already claimed.
                Model.Role.TurntableCount = 0;
                Model.SaveData();

                View.RefreshTurntableState(true);
            });

            base.OnRegister();
        }


        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }

}

/*
 * Connects the item-offer popup's buttons: Cancel plays a close sound and closes the popup, and
 * Get hands the request to the view's GetEvent.
 */
using System;
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.MainLogic
{
	public class GetItemUIMediator : MainLogicBaseUIMediator
	{
		[Inject]
		public GetItemUIView View { get; set; }

		public override void OnRegister()
		{
			View.OnClickSignal.AddListener(OnClick);
			base.ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
			{
				{
					View.Quit,
					delegate
					{
						ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
						UISignalManager.CloseUISignal.Dispatch(View.UIName);
					}
				},
				{
					View.Get,
					delegate
					{
						View.GetEvent();
					}
				}
			};
			// The button-action map is set before the base registration runs, and OnRemove clears
			// it again after unregistering.
			base.OnRegister();
		}

		public override void OnRemove()
		{
			base.OnRemove();
			View.OnClickSignal.RemoveListener(OnClick);
			base.ViewEventTriggerActions = null;
		}
	}
}

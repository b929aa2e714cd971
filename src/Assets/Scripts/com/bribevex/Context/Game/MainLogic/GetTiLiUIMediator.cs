/*
 * Connects the Quit and GetTiLi buttons of GetTiLiUIView: Quit plays a close sound and closes the
 * popup, and GetTiLi calls the view's GetTiLiEvent.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.MainLogic
{
	public class GetTiLiUIMediator : MainLogicBaseUIMediator
	{
		[Inject]
		public GetTiLiUIView View { get; set; }

		public override void OnRegister()
		{
			// The click listener is added here and removed in OnRemove, so they should stay
			// paired.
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
					View.GetTiLi,
					delegate
					{
						View.GetTiLiEvent();
					}
				}
			};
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

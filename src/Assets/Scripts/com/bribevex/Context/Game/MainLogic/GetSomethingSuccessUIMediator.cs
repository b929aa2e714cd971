/*
 * Connects the success popup's Ok button: it plays a sound, runs the view's optional EndAction and
 * then closes the popup.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.MainLogic
{
	public class GetSomethingSuccessUIMediator : MainLogicBaseUIMediator
	{
		[Inject]
		public GetSomethingSuccessUIView View { get; set; }

		public override void OnRegister()
		{
			View.OnClickSignal.AddListener(OnClick);
			base.ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
			{
				{
					View.Ok,
					delegate
					{
						ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
						// EndAction is optional and comes from show parameter 3, so it is
						// null-checked before being called.
						if (View.EndAction != null)
						{
							View.EndAction();
						}
						UISignalManager.CloseUISignal.Dispatch(View.UIName);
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

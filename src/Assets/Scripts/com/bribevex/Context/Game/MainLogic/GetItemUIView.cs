/*
 * Shows the item-offer popup for an item id and count passed as show parameters, filling its icon
 * and texts from the item table. Get either plays a video with a success callback, or starts
 * loading one and goes straight to success. On success, the popup closes and opens the success
 * popup. Native ads are reloaded on show and shown again on hide when they are enabled.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
	public class GetItemUIView : MainLogicBaseUIView
	{
		[AutoUIInject("Panel/Cancel")]
		public EventTriggerListener Quit;

		[AutoUIInject("Panel/Get")]
		public EventTriggerListener Get;

		[AutoUIInject("Panel/Icon")]
		public Image Icon;

		[AutoUIInject("Panel/Icon/Value")]
		public Text Value;

		[AutoUIInject("Panel/Title/Value")]
		public Text Title;

		[AutoUIInject("Panel/Get/Value")]
		public Text GetCount;

		[AutoUIInject("Panel/Content")]
		public Text Content;

		private int _itemId;

		private int _itemCount;

		protected override void InitAfterShow()
		{
			base.InitAfterShow();
			// Both parameters default to 0 when missing.
			_itemId = ShowParams.GetParam(0, 0);
			_itemCount = ShowParams.GetParam(1, 0);
			TableTemplateItem tableData = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(_itemId);
			// An unknown item id leaves every text unset and skips the native-ad refresh.
			if (tableData != null)
			{
				RSpriteLoader.SetSprite(Icon, tableData.SpriteId, true, null);
				LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.GetItem, tableData.Name));
				LanguageManager.SetText(Value, ManagerMediator.TextDict.GetString(TextDictType.Multiply, _itemCount));
				LanguageManager.SetText(GetCount, ManagerMediator.TextDict.GetString(TextDictType.Get, tableData.Name));
				LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.LookVidioGetItem, _itemCount, tableData.Name));
				Refresh();
			}
		}

		public void Refresh()
		{
			if (IdiomSDKManager.isShowNative)
			{
				IdiomSDKManager.cleanNative();
				IdiomSDKManager.loadNative();
			}
		}

		public void GetEvent()
		{
			if (IdiomSDKManager.isVideoReady())
			{
				IdiomSDKManager.showVideo(showVideoSuccess, null);
			}
			else
			{
				IdiomSDKManager.loadVideo();
				showVideoSuccess();
			}
		}

		private void showVideoSuccess()
		{
			Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
			Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
			{
				UIName = UIDefine.Name.GetSomethingSuccess,
				ShowParams = new object[2] { _itemId, (float)_itemCount }
			});
		}

		protected override void OnHide()
		{
			base.OnHide();
			if (IdiomSDKManager.isShowNative && IdiomSDKManager.readyNative())
			{
				IdiomSDKManager.showNative();
			}
		}
	}
}

using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
	public class GetSomethingSuccessUIView : MainLogicBaseUIView
	{
		[AutoUIInject("Panel/Ok")]
		public EventTriggerListener Ok;

		[AutoUIInject("Panel/Icon")]
		public Image Icon;

		[AutoUIInject("Panel/Value")]
		public Text Value;

		public Action EndAcion;

		protected override void InitAfterShow()
		{
			base.InitAfterShow();
			int param = ShowParams.GetParam(0, -1);
			float param2 = ShowParams.GetParam(1, -1f);
			bool param3 = ShowParams.GetParam(2, false);
			EndAcion = ShowParams.GetParam<Action>(3, null);
			base.Model.AddItem(param, param2, param3);
			ManagerMediator.AudioManager.PlayAudio(AudioId.ItemGet);
			TableTemplateItem tableData = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(param);
			if (tableData != null)
			{
				RSpriteLoader.SetSprite(Icon, tableData.BigSpriteId, true, null);
				LanguageManager.SetText(Value, ManagerMediator.TextDict.GetString(TextDictType.Multiply, param2));
			}
		}
	}
}

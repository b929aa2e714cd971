/*
 * Grants an item as soon as the success popup is shown, then displays its big icon and the count.
 */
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

		public Action EndAction;

		protected override void InitAfterShow()
		{
			base.InitAfterShow();
			// Parameter defaults: an id of -1, a count of -1, isExtra false and no end action.
			int itemId = ShowParams.GetParam(0, -1);
			float count = ShowParams.GetParam(1, -1f);
			bool isExtra = ShowParams.GetParam(2, false);
			EndAction = ShowParams.GetParam<Action>(3, null);
			// The item is added to the model before any table lookup, so it is granted even when
			// the table has no entry for that id.
			base.Model.AddItem(itemId, count, isExtra);
			ManagerMediator.AudioManager.PlayAudio(AudioId.ItemGet);
			TableTemplateItem tableData = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(itemId);
			if (tableData != null)
			{
				RSpriteLoader.SetSprite(Icon, tableData.BigSpriteId, true, null);
				LanguageManager.SetText(Value, ManagerMediator.TextDict.GetString(TextDictType.Multiply, count));
			}
		}
	}
}

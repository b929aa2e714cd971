/*
 * One cell of the theme or skin picker. Refresh(index, isToggle, isTheme) sets the toggle and uses
 * the static role tables to decide whether the entry's unlock level has been reached. It then sets
 * the lock overlay, the level text, the icon and the icon's tint. The parameterless Refresh
 * reapplies only the New marker from the stored index and kind, so it can be called on its own
 * after those lists change.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.nativecode;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class ThemeElementView : AutoInjectUI
    {
        [AutoUIInject("Toggle/Background")]
        public EventTriggerListener Click;
        [AutoUIInject("Toggle/Background")]
        public Image Icon;
        [AutoUIInject("Lock")]
        public GameObject Lock;
        [AutoUIInject("Lock/Value")]
        public Text UnlockLevel;
        [AutoUIInject(true)]
        public UIToggleContentElement UIToggleContentElement;
        [AutoUIInject("New")]
        public GameObject New;
        
        private LevelSelectUIView _view;
        private TableTemplateQuestionLevel _templateRow;

        private int _index;
        private bool _isTheme;
        /// <summary>
        /// This property is write-only; it only sets the inner toggle's isOn.
        /// </summary>
        public bool IsToggle {set {UIToggleContentElement.Toggle.isOn = value;}}

        protected override void OnRegister()
        {
            base.OnRegister();
            ViewEventTriggerActions.Add(Click,() =>
            {
                
            });
        }

		public void Refresh(int index, bool isToggle, bool isTheme)
        {
            IsToggle = isToggle;
            _index = index;
            _isTheme = isTheme;
	        if (isTheme)
	        {
		        // An entry is unlocked once the role's level reaches its unlock level, or whenever
		        // IsDebug returns true. For example, an unlock level of 12 with a role level of 12
		        // counts as unlocked.
		        var unlockLevel = TableTemplateRole.sUnlockDic[MainLogicModel.UnlockType.Scene][index];
		        var isUnlock = unlockLevel <= Singleton<MainLogicModel>.Instance.Role.Level ||
		                       NativeCodeGlobalInterface.IsDebug();
		        GameObjectHelper.SetActiveSilent(Lock,!isUnlock);
	            UnlockLevel.text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, unlockLevel);
	            // The icon number comes from sUnlockLevelToIndexs at index + 1, one past the
	            // sUnlockDic position used above, so cell 0 reads entry 1.
	            var index1 = TableTemplateRole.sUnlockLevelToIndexs[MainLogicModel.UnlockType.Scene][index + 1];
	            RSpriteLoader.SetSprite(Icon, $"Image_ZhuTi_BeiJing{index1}",false);
	            // Locked cells are tinted gray and unlocked ones white.
	            Icon.color = isUnlock ? Color.white : Color.gray;
	        }
	        else
	        {
		        var unlockLevel = TableTemplateRole.sUnlockDic[MainLogicModel.UnlockType.Skin][index];
		        var isUnlock = unlockLevel <= Singleton<MainLogicModel>.Instance.Role.Level ||
		                       NativeCodeGlobalInterface.IsDebug();
		        GameObjectHelper.SetActiveSilent(Lock,!isUnlock);
	            UnlockLevel.text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, unlockLevel);
	            var index1 = TableTemplateRole.sUnlockLevelToIndexs[MainLogicModel.UnlockType.Skin][index + 1];
	            RSpriteLoader.SetSprite(Icon, $"Image_ZhuTi_ZhuTi{index1}",false);
	            Icon.color = isUnlock ? Color.white : Color.gray;
	            // Refresh() below sets this New state again from SkinNewIndexs.
	            GameObjectHelper.SetActiveSilent(New,Singleton<MainLogicModel>.Instance.Role.SkinNewIndexs.Contains(index));
	        }

	        // Applies the New marker from the stored fields, using SceneNewIndexs for themes and
	        // SkinNewIndexs for skins.
	        Refresh();
        }
        
		public void Refresh()
        {
	        if (_isTheme)
	        {
		        GameObjectHelper.SetActiveSilent(New,Singleton<MainLogicModel>.Instance.Role.SceneNewIndexs.Contains(_index));
	        }
	        else
	        {
		        GameObjectHelper.SetActiveSilent(New,Singleton<MainLogicModel>.Instance.Role.SkinNewIndexs.Contains(_index));
	        }
        }
    }
}

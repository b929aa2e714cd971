/*
 * Builds the settlement screen shown after a level. It reads a success flag and a star count from
 * ShowParams, shows progress toward the next unlock on a slider, may show a new scene or skin
 * icon, and marks the level as passed. It also drives the native ad in two ways: a single attempt
 * 0.3 seconds after showing, and a repeating loop in the "SettlementUIView" task group. Both are
 * skipped while the red packet mask is active, and OnHide stops the group and resets the ad.
 * SettlementUIMediator reads the BeginnerGuids pair and the UnlockType set here to gate buttons
 * and to open the Theme UI.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK.UI;
using com.bribevex.Common;
using DG.Tweening;
using com.bribevex.ChannelSDK;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.MainLogic
{
    public class SettlementUIView:MainLogicBaseUIView
    {
        /// <summary>
        /// Home is bound as a click listener here and as a RectTransform below, both from the same
        /// object.
        /// </summary>
        [AutoUIInject("Panel/Home")]
        public EventTriggerListener Home;
        [AutoUIInject("Panel/Home")]
        public RectTransform HomeRectTransform;
        [AutoUIInject("Panel/GoOn")]
        public EventTriggerListener GoOn;
        [AutoUIInject("Panel/Restart")]
        public EventTriggerListener Restart;

        [AutoUIInject("Panel/GoOn/NextLevel")]
        public GameObject NextLevel;
        [AutoUIInject("Panel/GoOn/TiLi")]
        public Transform PlayAgainTiLi;
        
        [AutoUIInject("Panel/Title/Level")]
        public Text Level;
        [AutoUIInject("Panel/UITitleElementView")] public UITitleElementView UITitleView;
        [AutoUIInject("Panel/Title/Success")]
        public GameObject Success;
        [AutoUIInject("Panel/Title/Failed")]
        public GameObject Failed;
        [AutoUIInject("Panel/Title/Stars/?/Star",0,3)]
        public Image[] Stars;
        
        [AutoUIInject("Panel/JieSuo/Level?/Level",0,2)]
        public Text[] Levels;
        [AutoUIInject("Panel/JieSuo/Level?/Icon",0,2)]
        public Image[] Icons;
        [AutoUIInject("Panel/JieSuo/Hint")]
        public Text Hint;
        [AutoUIInject("Panel/JieSuo")]
        public GameObject JieSuo;
        [AutoUIInject("Panel/JieSuo/TextSlider")]
        public UITextSlider TextSlider;
        
        
        [AutoUIInject("Panel/UnlockThemeOrSkin/Hint")]
        public GameObject UnlockThemeOrSkin;
        [AutoUIInject("Panel/UnlockThemeOrSkin/Icon")]
        public Image UnlockThemeOrSkinIcon;
        /// <summary>
        /// The unlock icon is bound both as an Image and as the click listener the mediator maps.
        /// </summary>
        [AutoUIInject("Panel/UnlockThemeOrSkin/Icon")]
        public EventTriggerListener UnlockThemeOrSkinClick;
        [AutoUIInject("Panel/UnlockThemeOrSkin/Hint/Value")]
        public Text UnlockThemeOrSkinValue;

        /// <summary>
        /// These are the two guide steps. Index 0 is turned on here for the first skin unlock;
        /// index 1 is turned on by the mediator after the unlock icon is clicked.
        /// </summary>
        [AutoUIInject("Panel/BeginnerGuid/?", 1, 2)]
        public GameObject[] BeginnerGuids;
        
        [AutoUIInject(true)]
        public Animation Animation;
        
        /// <summary>
        /// Holds the result of Model.SetUnlockSceneAndSkin for this showing, or the enum's invalid
        /// value when nothing unlocks. The mediator forwards it to the Theme UI.
        /// </summary>
        public MainLogicModel.UnlockType UnlockType;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // The success sound plays whether or not the level succeeded.
            ManagerMediator.AudioManager.PlayAudio(AudioId.SettlementSuccess);
            Animation.Play("SettlementOpenAnimation");
            // Parameter 0 is the success flag, defaulting to false; parameter 1 is the star count,
            // defaulting to 0.
            bool succeed = ShowParams.GetParam(0,false);
            int star = ShowParams.GetParam(1,0);
            GameObjectHelper.SetActiveSilent(Success, succeed);
            GameObjectHelper.SetActiveSilent(Failed, !succeed);
            // Stars whose index is below star are shown. A star count of 2 shows Stars[0] and
            // Stars[1] and hides the rest; a count of 0 hides them all.
            for (int i = 0; i < Stars.Length; i++)
            {
                GameObjectHelper.SetActiveSilent(Stars[i].gameObject,i < star);
            }
            LanguageManager.SetText(Level,
                ManagerMediator.TextDict.GetString(TextDictType.LevelCount,Model.Role.Level));
            Refresh();
            SetUnlockSlider();

            // This is the first native ad attempt. If no ad is ready it only reloads, leaving the
            // display to the loop below.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
	            if (RedPacketManager.Instance.mask.activeSelf)
	            {
		           return;
	            }
	            if (IdiomSDKManager.readyNative())
	            {
		            IdiomSDKManager.isShowNative = true;
		            IdiomSDKManager.showNative(-490);
	            }
	            else
	            {
                    IdiomSDKManager.cleanNative();
                    IdiomSDKManager.loadNative();
	            }
            }, 0.3f);
            // The loop does nothing while isShowNative is false. A successful 0.3-second attempt
            // sets the flag to true, and the mediator's buttons set it back to false. When no ad
            // is ready, the loop reloads and shows the ad 0.5 seconds later. It is registered
            // under the group name that OnHide stops.
            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
	            if (RedPacketManager.Instance.mask.activeSelf)
	            {
		            return;
	            }
	            if (!IdiomSDKManager.isShowNative)
	            {
		            return;
	            }

	            if (IdiomSDKManager.readyNative())
	            {
		            IdiomSDKManager.isShowNative = true;
		            IdiomSDKManager.showNative(-490);
	            }
	            else
	            {
		            IdiomSDKManager.cleanNative();
		            IdiomSDKManager.loadNative();
		            ManagerMediator.TaskQueueManager.DelayAction(() =>
		            {
			            IdiomSDKManager.isShowNative = true;
			            IdiomSDKManager.showNative(-490);
		            }, 0.5f);
	            }
            }, 60,false,"SettlementUIView");
            // Both guide steps start hidden; step 0 may be turned on below.
            GameObjectHelper.SetActiveSilent(BeginnerGuids[0], false);
            GameObjectHelper.SetActiveSilent(BeginnerGuids[1], false);
            UnlockType = Model.SetUnlockSceneAndSkin();
            // Any value other than the enum's invalid one means a scene or skin unlocks, which
            // shows the hint and the icon.
            bool unlock = UnlockType != TypeUtils.GetEnumInvalid<MainLogicModel.UnlockType>();
            GameObjectHelper.SetActiveSilent(UnlockThemeOrSkin, unlock);
            GameObjectHelper.SetActiveSilent(UnlockThemeOrSkinIcon.gameObject, unlock);
            if (unlock)
            {
                // maxIndex stays -1 unless CurrentMaxSkinIndex is below the skin list's count. In
                // that case it is the entry after CurrentMaxSkinIndex; for example, a
                // CurrentMaxSkinIndex of 2 reads entry 3. It is then used in the Cell_{n}_1 sprite
                // name.
                var maxIndex = -1;
	            if (Model.Role.CurrentMaxSkinIndex < TableTemplateRole.sUnlockLevelToIndexs[MainLogicModel.UnlockType.Skin].Count)
	            {
		            maxIndex = TableTemplateRole.sUnlockLevelToIndexs[MainLogicModel.UnlockType.Skin][Model.Role.CurrentMaxSkinIndex + 1];
	            }
	            UnlockThemeOrSkinValue.text =UnlockType == MainLogicModel.UnlockType.Scene ? "新场景" : "新皮肤";
                // Scenes use a fixed sprite. Skins parse the built name into a SpriteId, with
                // Image_HuanZhuTi passed to ToEnum as the default.
                RSpriteLoader.SetSprite(UnlockThemeOrSkinIcon,
                    UnlockType == MainLogicModel.UnlockType.Scene ? SpriteId.Image_HuanBeiJing : $"Cell_{maxIndex}_1".ToEnum(SpriteId.Image_HuanZhuTi));
	            // The first guide step is shown only while BeginnerGuidFirstGetSkinDone is false
	            // and CurrentMaxSkinIndex is exactly 1.
	            if (!Model.Role.BeginnerGuidFirstGetSkinDone && (Model.Role.CurrentMaxSkinIndex == 1 ))
	            {
		            GameObjectHelper.SetActiveSilent(BeginnerGuids[0],true);
		            Model.SaveData();
	            }
            }
            // The level is marked passed and saved at the end of every showing, whatever the
            // succeed flag was.
            Model.Role.IsPassLevel = true;
            Model.SaveData();
        }
        
        protected override void OnHide()
        {
            base.OnHide();
            UITitleView.Close();
            // Stops the native ad loop by the group name it was registered with. The ad is then
            // flagged off, cleaned and reloaded.
            ManagerMediator.TaskQueueManager.StopGroup("SettlementUIView");
            IdiomSDKManager.isShowNative = false;
            IdiomSDKManager.cleanNative();
            IdiomSDKManager.loadNative();
        }

        public void Refresh()
        {
            
        }

        public void SetUnlockSlider()
        {
            {
	            // Finds the first row, in the table's iteration order, whose Level is above the
	            // role's level; the null check keeps that first match. If there is no such row,
	            // the whole JieSuo panel is hidden.
	            TableTemplateRole table = null;
	            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateRole>(tableRow =>
                {
	                if (table == null && tableRow.Level > Model.Role.Level)
	                {
		                table = tableRow;
	                }
                });
	            if (table == null)
	            {
		            GameObjectHelper.SetActiveSilent(JieSuo,false);
		            return;
	            }
	            
	            // The hint gets the number of levels left and one of two text entries, chosen by
	            // the row's unlock type.
	            Hint.text = ManagerMediator.TextDict.GetString(TextDictType.DiffLevelUpgrade, table.Level - Model.Role.Level,
		            ManagerMediator.TextDict.GetString((TextDictType)(table.UnlockType == MainLogicModel.UnlockType.Scene? 10028 : 10029)));
	            RSpriteLoader.SetSprite(Icons[0],table.UnlockType == MainLogicModel.UnlockType.Scene ? SpriteId.Image_HuanBeiJing : $"Cell_{table.Index}_1".ToEnum(SpriteId.Image_HuanZhuTi));
                Levels[0].text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, table.Level);

                // When the upcoming row's TemplateId equals the row count, there is no later row
                // to aim at. The first icon's parent is hidden, both level slots show this row,
                // and the slider is set to 0.5, then tweened from 0.7 to 0.8 one second later.
                if ( table.TemplateId == ManagerMediator.DataManager.GetTableRowCount<TableTemplateRole>())
                {
	                GameObjectHelper.SetActiveSilent(Icons[0].transform.parent.gameObject, false);
	                TextSlider.value = 0.5f;
	                ManagerMediator.TaskQueueManager.DelayAction(()=>
	                {
		                TweenBase.DoValueActing(v => { TextSlider.value = v; }, 0.7f, 0.8f, 1, Ease.OutQuad);
	                },1);
	                RSpriteLoader.SetSprite(Icons[1],table.UnlockType == MainLogicModel.UnlockType.Scene ? SpriteId.Image_HuanBeiJing :  $"Cell_{table.Index}_1".ToEnum(SpriteId.Image_HuanZhuTi));
	                Levels[1].text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, table.Level);
	                return;
                }
	            // Otherwise the slider is placed between this unlock and the one after it.
	            var nextTable = ManagerMediator.DataManager.GetTableData<TableTemplateRole>(table.TemplateId + 1);
	            if (nextTable == null)
	            {
		            return;
	            }
	            // The position is 0.5 minus 0.4 times the share of the gap still left, clamped to
	            // 0.1 to 0.45. For example, with role level 8 and unlocks at 10 and 20, 2/10 = 0.2
	            // gives 0.5 - 0.08 = 0.42; role level 1 with the same rows gives 9/10 and 0.14.
	            // The levels left are at least 1, because the row's Level is above the role's.
	            var value1 = nextTable.Level - table.Level;
	            var value2 = 0.5f -
	                         MathUtils.SafeDivideFloat(table.Level - Model.Role.Level,value1) * 0.4f;
	            var value = Mathf.Clamp(value2, 0.1f, 0.45f);
	            // The slider starts 0.02 below its target and tweens up to it after one second.
	            TextSlider.value = value - 0.02f;
	            ManagerMediator.TaskQueueManager.DelayAction(() =>
	            {
		            TweenBase.DoValueActing(v=>{TextSlider.value = v;},
			            value - 0.02f, value, 1, Ease.OutQuad);
	            },1);
	            RSpriteLoader.SetSprite(Icons[1],nextTable.UnlockType == MainLogicModel.UnlockType.Scene ? SpriteId.Image_HuanBeiJing :  $"Cell_{nextTable.Index}_1".ToEnum(SpriteId.Image_HuanZhuTi));
	            Levels[1].text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, nextTable.Level);
            }
        }
    }
}

/*
 * Shows one cell of the level list. Refresh turns a zero-based index into a level number and
 * styles the cell as completed with stars, current, or locked by comparing that number with the
 * role's level. The level number is kept in _level, which the click handler reads, so Refresh must
 * run before a click has meaning. A click checks the lock and the stamina, then records the
 * selection, spends one stamina, opens the main screen and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class LevelElementView : AutoInjectUI
    {

        [AutoUIInject("Level")]
        public Text Level;

        [AutoUIInject("Icon")]
        public Image Icon;

        [AutoUIInject("Xing?", 0, 3)]
        public Image[] Xings;

        [AutoUIInject("Icon")]
        public EventTriggerListener Click;

        int _level;


        protected override void OnRegister()
        {
            base.OnRegister();

            // Adds to the dictionary after base.OnRegister instead of replacing it.
            ViewEventTriggerActions.Add(Click, () => 
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);

                // With role level 5, clicking level 6 shows the locked prompt, while level 5 goes
                // on to the stamina check.
                if (_level > Singleton<MainLogicModel>.Instance.Role.Level)
                {
                    UISignalManager.Instance.ShowPromptSignal.Dispatch("未解锁！");

                    return;
                }
                // With no stamina left, the click opens the stamina screen instead of starting the
                // level.
                if ( Singleton<MainLogicModel>.Instance.Role.TiLi <= 0)
                {
                    UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.GetTiLi });
                    return;
                }

                Singleton<MainLogicModel>.Instance.SelectLevel = _level;
                Singleton<MainLogicModel>.Instance.Role.IsPassLevel = false;
                // One stamina is spent per level start; the data is saved only after the main
                // screen has been requested.
                Singleton<MainLogicModel>.Instance.SetTiLi(-1);
                UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.Main });
                Singleton<MainLogicModel>.Instance.SaveData();
            });
        }

        public void Refresh(int index)
        {
            // Index 0 shows level 1.
            _level = index+1;
            Level.text = _level.ToString();

            if (_level < Singleton<MainLogicModel>.Instance.Role.Level)
            {
                var star = Singleton<MainLogicModel>.Instance.GetStar(_level);
                // The stored star count replaces GetStar only when the list reaches this index:
                // with 3 entries, index 2 uses the stored value and index 3 keeps GetStar.
                if (Singleton<MainLogicModel>.Instance.Role.LeverStarCounts.Count > index)
                {
                    star = Singleton<MainLogicModel>.Instance.Role.LeverStarCounts[index];
                }

                for (int i = 0; i < Xings.Length; i++)
                {
                    Xings[i].enabled = true;

                    // Stars below the count are lit: with 2 stars and 3 images, images 0 and 1 are
                    // lit and image 2 is dark.
                    RSpriteLoader.SetSprite(Xings[i], i < star ? SpriteId.Image_GuanQia_StarBuy : SpriteId.Image_GuanQia_StarBuy_black);
                }
                RSpriteLoader.SetSprite(Icon, SpriteId.Image_GuanQia_GuanShu2);
            }
            else if (_level == Singleton<MainLogicModel>.Instance.Role.Level)
            {
                for (int i = 0; i < Xings.Length; i++)
                {
                    Xings[i].enabled = false;
                }

                RSpriteLoader.SetSprite(Icon, SpriteId.Image_GuanQia_GuanShu1);
            }
            else
            {
                for (int i = 0; i < Xings.Length; i++)
                {
                    Xings[i].enabled = false;
                }
                RSpriteLoader.SetSprite(Icon, SpriteId.Image_GuanQia_GuanShu3);
            }
        }
    }
}

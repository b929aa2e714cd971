/*
 * Displays one board cell and reacts to pointer input on its background. Pressing the cell, or
 * dragging into it while the pointer is held, lifts the icon above its neighbours with an
 * override-sorting Canvas, scales it to 1.1 and passes the cell and its chunk index to the main
 * view. Leaving the cell undoes the lift, and a click dispatches the main click signal with false.
 * Init must run before any input arrives, because the handlers read CellData and View; Init also
 * sets CellData.CellView to this view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine.Serialization;
using Tween = com.bribevex.SDK.Tween;

namespace com.bribevex.Context.Game.MainLogic
{
    public class CellElementView : AutoInjectUI
    {
        [AutoUIInject("BG")] public EventTriggerListener Event;
        [AutoUIInject("BG")] public Image BG;
        [AutoUIInject("Icon")] public Image Icon;
        [AutoUIInject(true)]  public Tween Tween;
        
        /// <summary>
        /// Index of the owning chunk, set by Init and passed with this cell to
        /// View.ClickElementViewPre.
        /// </summary>
        private int _chunkIndex;
        public CellData CellData;
        public MainUIView View;
        protected override void OnRegister()
        {
            base.OnRegister();

            Event.OnDownDelegate = (go, data) =>
            {
                // A cell with IsExistUp set ignores the press completely: no sound, no lift and no
                // call to the view.
                if (CellData.IsExistUp)
                {
                    return;
                }
                ManagerMediator.AudioManager.PlayAudio(AudioId.DownPart);
                
                // An existing Canvas is reused, so repeated presses never add a second component;
                // overrideSorting lets the icon draw above neighbouring cells.
                var canvas = Icon.gameObject.GetComponent<Canvas>();
                if (canvas == null)
                {
                    canvas = Icon.gameObject.AddComponent<Canvas>();
                }
                canvas.overrideSorting = true;
                Icon.rectTransform.localScale = new Vector3(1.1f, 1.1f, 1f);
                View.ClickElementViewPre(this, _chunkIndex);
            };
            
            Event.OnEnterDelegate = (go, data) =>
            {
                // Entering counts only while the pointer is held down, so dragging across the
                // board selects cells the same way a press does.
                if (!InputDevice.Instance.IsPress())
                {
                    return;
                }
                
                if (CellData.IsExistUp)
                {
                    return;
                }
                ManagerMediator.AudioManager.PlayAudio(AudioId.DownPart);
                
                var canvas = Icon.gameObject.GetComponent<Canvas>();
                if (canvas == null)
                {
                    canvas = Icon.gameObject.AddComponent<Canvas>();
                }
                canvas.overrideSorting = true;
                Icon.rectTransform.localScale = new Vector3(1.1f, 1.1f, 1f);
                View.ClickElementViewPre(this, _chunkIndex);
            };
            
            Event.OnExitDelegate = (go, data) =>
            {
                if (CellData.IsExistUp)
                {
                    return;
                }
                
                // Removing the Canvas returns the icon to its normal draw order, and its scale
                // goes back to 1.
                Icon.gameObject.RemoveComponent<Canvas>();
                Icon.rectTransform.localScale = Vector3.one;
            };

            Event.OnClickDelegate = (go, data) => Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainClickElementViewSignal.Dispatch(false);
        }

        public void Init(MainUIView view, int chunkIndex, CellData cellData, bool isRefresh)
        {
            View = view;
            _chunkIndex = chunkIndex;
            this.CellData = cellData;
            this.CellData.CellView = this;
            BG.enabled = cellData.IsShow;
            Icon.enabled = cellData.IsShow;
            if (cellData.IsShow)
            {
                // Comparing the current sprite name with the new one means a refresh animates only
                // when the picture actually changes.
                var currentSpriteName = Icon.sprite.name;
                // The lookup is given SpriteIndex + 1, so SpriteIndex 0 requests entry 1.
                var spriteId = Singleton<MainLogicModel>.Instance.GetSpriteNameByIndex(this.CellData.SpriteIndex + 1);
                if (isRefresh && currentSpriteName != spriteId)
                {
                    // On a refresh with a new sprite, the tween plays first and the sprite swap is
                    // delayed by the tween's Time.
                    Tween.PerformActing();
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        RSpriteLoader.SetSprite(Icon, spriteId);
                    }, Tween.TweenData.Time);
                }
                else
                {
                    RSpriteLoader.SetSprite(Icon, spriteId);
                }
            }
            // A refresh sets the colour immediately, while a first Init (isRefresh false) runs the
            // animated path.
            SetIconShow(!isRefresh);
            MakeGray(false, 0);
        }
        
        public void MakeGray(bool isGray, float time)
        {
            // Hidden cells keep their look; a null CellData still goes on to the grey call.
            if (CellData != null && !CellData.IsShow)
            {
                return;
            }
            RectTransformHelper.MakeGrey(RectTransform, isGray, time);
        }

        public void Reset()
        {
            Icon.color = Color.white;
        }

        public void SetIconShow(bool isDelay = false)
        {
            // Cells without IsExist are left untouched.
            if (!CellData.IsExist)
            {
                return;
            }
            if (isDelay)
            {
                // Animates value from 1 down to 0.5 and writes it to all three colour channels, so
                // a covered icon ends at the same 0.5 grey as the immediate branch; an uncovered
                // icon stays white throughout.
                TweenBase.DoValueActing(value =>
                {
                    Icon.color = CellData.IsExistUp ? new Color(value, value, value) : Color.white;
                }, 1, 0.5f, 0.05f, Ease.Linear, 0.5f);
            }
            else
            {
                Icon.color = CellData.IsExistUp ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
            }
        }
    }
}

/*
 * Drives the scrolling list of selectable backgrounds or skins inside ThemeUIView, and the isTheme
 * flag given to Init picks which of the two it shows. Init reads the unlock-level list for the
 * chosen type from TableTemplateRole.sUnlockDic to size the list, and it preselects the role's
 * current index. OnInitializeElement builds each element. When the player taps an element,
 * surePreFunc checks the unlock level, stores the choice, saves, signals the main view to redraw
 * and asks ThemeUIView to update its red dots.
 */
namespace com.bribevex.Context.Game.MainLogic
{
    using SDK;
    using SDK.UI;
    using com.bribevex.Context.UI;
    using com.bribevex.Common;
    using UnityEngine;

    public class ThemeScrollElementView : UIScrollToggleElementView
    {
        /// <summary>
        /// Number of entries in the unlock list for the active type, which ElementCount returns; an
        /// unlock list of 6 levels gives 6 elements.
        /// </summary>
        private int _count;
        private bool _isTheme;
        private ThemeUIView _view;

        public ThemeScrollElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Init(ThemeUIView view, bool isTheme)
        {
            _view = view;
            _isTheme = isTheme;
            // ThemeUIView calls Init again on every tab switch, so _count, _isTheme and the
            // selection check all follow the type chosen here.
            _count = TableTemplateRole.sUnlockDic[isTheme ? MainLogicModel.UnlockType.Scene : MainLogicModel.UnlockType.Skin].Count;
            // The role's current index becomes the first selection, and surePreFunc is passed in
            // as the check that runs before a toggle takes effect.
            Init(null, true, _isTheme ? Singleton<MainLogicModel>.Instance.Role.CurrentThemeIndex : Singleton<MainLogicModel>.Instance.Role.CurrentSkinIndex, false, surePreFunc);
            SetScrollbarValue(0, 0);
        }

        /// <summary>
        /// Returns false and changes nothing when the entry at index needs a higher level than the
        /// role has, unless IsDebug reports true. For example, an unlock level of 10 against role
        /// level 8 is refused. On success it sets the current index, clears that index's new mark,
        /// saves, and sends the matching refresh signal.
        /// </summary>
        public bool surePreFunc(int index, bool isToggle)
        {
            if (_isTheme)
            {
                if (TableTemplateRole.sUnlockDic[MainLogicModel.UnlockType.Scene][index] <= Singleton<MainLogicModel>.Instance.Role.Level 
                    || nativecode.NativeCodeGlobalInterface.IsDebug())
                {
                    Singleton<MainLogicModel>.Instance.Role.CurrentThemeIndex = index;
                    Singleton<MainLogicModel>.Instance.RemoveSceneNewIndex(index);
                    Singleton<MainLogicModel>.Instance.SaveData();
                    Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainRefreshSignal.Dispatch();
                }
                else
                    return false;
            }
            else
            {
                if (TableTemplateRole.sUnlockDic[MainLogicModel.UnlockType.Skin][index] <= Singleton<MainLogicModel>.Instance.Role.Level
                    || nativecode.NativeCodeGlobalInterface.IsDebug())
                {
                    Singleton<MainLogicModel>.Instance.Role.CurrentSkinIndex = index;
                    Singleton<MainLogicModel>.Instance.RemoveSkinNewIndex(index);
                    Singleton<MainLogicModel>.Instance.SaveData();

                    // Choosing the skin at index 1 while the first beginner guide is visible moves
                    // the guide on to its second step.
                    if (Singleton<MainLogicModel>.Instance.Role.CurrentSkinIndex == 1 && _view.BeginnerGuids[0].activeSelf)
                    {
                        _view.BeginnerGuids[0].SetActiveSilent(false);
                        _view.BeginnerGuids[1].SetActiveSilent(true);
                    }

                    Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainSkinRefreshSignal.Dispatch();
                }
                else
                    return false;
            }

            _view.RefreshRedPoint();
            // The element is refreshed only when GetByDataIndex returns an object for this index.
            if (GetByDataIndex(index) != null)
                GetByDataIndex(index).GetComponent<ThemeElementView>().Refresh();

            return true;
        }

        public override int ElementCount()
        {
            return _count;
        }

        public override string GetElementPrefabResourcePath()
        {
            return PathUtils.ThemeElementViewResourcePath;
        }

        public override void OnInitializeElement(GameObject go, int dataIndex)
        {
            // Passes the data index, its toggle state and the type flag so ThemeElementView can
            // draw the right entry.
            go.TouchAutoInjectUI<ThemeElementView>().Refresh(dataIndex, OnGetElementToggle(dataIndex), _isTheme);
        }
    }
}

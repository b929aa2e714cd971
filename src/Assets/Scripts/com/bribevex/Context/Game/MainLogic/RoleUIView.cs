/*
 * Role detail view. It reads a role row and a new-unlock flag from the show parameters, sets the
 * level text, and loads the role's prefab under the Role object in a coroutine. The Upgrade marker
 * is shown only for a new unlock.
 */
using System;
using System.Collections;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace com.bribevex.Context.Game.MainLogic
{
    public class RoleUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Panel/Role")]
        public GameObject Role;
        [AutoUIInject("Panel/Name")]
        public Text Name;
        [AutoUIInject("Panel/Level")]
        public Text Level;
        [AutoUIInject("Panel/Upgrade")]
        public GameObject Upgrade;
        [AutoUIInject("Cancel")]
        public EventTriggerListener RoleCancel;
        
        private RInstancePrefabLoader _prefabLoader;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var tableRow = ShowParams.GetParam<TableTemplateRole>(0);
            var isNewUnlock = ShowParams.GetParam<bool>(1);
            // Without a role row, the view keeps whatever it showed before.
            if(tableRow == null)
                return;
            
            ShowRole(tableRow);
            Upgrade.SetActiveSilent(isNewUnlock);
        }

        public void ShowRole(TableTemplateRole tableRow)
        {
            Init(tableRow);
            // Role is activated at once, so it may stay empty until the coroutine's load
            // completes.
            Role.SetActiveSilent(true);
        }
        IEnumerator InitPanelInfoAsync(TableTemplateRole tableRow)
        {
            var resourcePath = string.Format(PathUtils.RoleElementViewResourcePath, tableRow.TemplateId);
            _prefabLoader = RInstancePrefabLoader.Load(resourcePath, true,
                Role.transform);
            
            while (!_prefabLoader.IsCompleted)
            {
                yield return null;
            }
        }

        private void Init(TableTemplateRole tableRow)
        {
            Level.text = ManagerMediator.TextDict.GetString(TextDictType.Level2,tableRow.TemplateId);

            // A previous instance is destroyed and its loader released before the next load, so
            // calling ShowRole again does not stack prefabs.
            if (_prefabLoader != null)
            {
                if (_prefabLoader.InstanceAsset != null)
                {
                    DestroyImmediate(_prefabLoader.InstanceAsset);
                }
                _prefabLoader.Release();
                _prefabLoader = null;
            }
            // The coroutine runs on the shared static runner from ContextEntranceUtils, not on
            // this view.
            ContextEntranceUtils.StaticStartCoroutine(InitPanelInfoAsync(tableRow));
        }
    }
}

/*
 * Shows or hides a background element on the scene canvas. The element is created the first time
 * it must be shown and stored in the model for reuse, and its sprite is set on each show.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 显示（并换图）或隐藏界面后面的场景背景
    /// </summary>
    public class ShowOrHideSceneBackgroundCommand : UIBaseCommand
    {
        private const string SceneBackgroundName = "SceneBackground";

        [Inject]
        public bool IsShow { get; set; }

        [Inject]
        public SpriteId SpriteId { get; set; }

        public override void Execute()
        {
            if (null == Model.SceneBackgroundElementView)
            {
                // Hiding an element that never existed needs no work; without a scene canvas there
                // is nowhere to create it.
                if (!IsShow || null == Model.SceneCanvas)
                {
                    return;
                }
                // Created with a RectTransform and parented with local values kept, then wrapped
                // by TouchAutoInjectUI.
                var go = new GameObject(SceneBackgroundName, typeof(RectTransform));
                go.transform.SetParent(Model.SceneCanvas.transform, false);
                Model.SceneBackgroundElementView = go.TouchAutoInjectUI<SceneBackgroundElementView>();
            }

            // Changes the active state only when it differs, so a repeated show does not
            // re-trigger enable callbacks.
            GameObjectHelper.SetActiveSilent(Model.SceneBackgroundElementView.gameObject, IsShow);
            if (IsShow)
            {
                Model.SceneBackgroundElementView.SetBackground(SpriteId);
            }
        }
    }
}

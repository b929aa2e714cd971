/*
 * Opens the QiPao dynamic effect under the injected Parent. When it plays, Content is written into
 * the first Text component found among the effect's children.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.UI
{
    public class QiPaoCommand : com.bribevex.Context.UI.UIBaseCommand
    {
        [Inject]
        public string Content { get; set; }
        [Inject]
        public Transform Parent { get; set; }

        public override void Execute()
        {
            ManagerMediator.UIDynamicEffectManager.Open(SDK.UI.UIDynamicEffectName.QiPao, Parent).Play((viewGameObject) =>
            {
                // A null view or a missing Text component leaves the effect without any text.
                if (null == viewGameObject) return;

                var gameText = viewGameObject.GetComponentInChildren<Text>();
                if (null == gameText) return;

                gameText.text=  this.Content;
            });

        }
    }
}

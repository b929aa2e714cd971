/*
 * Fills one stage block of the level-select list. Each LevelElementView slot gets a level index
 * that continues from the previous stages, and the Up image shows only on the last stage.
 */
using System;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using strange.extensions.context.api;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace com.bribevex.Context.Game.MainLogic
{
    public class StageElementView : AutoInjectUI
    {
        [AutoUIInject("Parent/BG")]
        public Image BG;
        [AutoUIInject("Parent/Down")]
        public Image Down;
        [AutoUIInject("Parent/Up")]
        public Image Up;
        [AutoUIInject("Parent/Levels/Level?",0,9)]
        public LevelElementView[] Levels;
        
        private LevelSelectUIView _view;
        private TableTemplateQuestionLevel _templateRow;

        protected override void OnRegister()
        {
            base.OnRegister();
            
        }

        public void Refresh(int index,int count)
        {
            for (int i = 0; i < Levels.Length; i++)
            {
                // With a Levels.Length of 9, stage index 2 gives the slots indices 18 through 26.
                Levels[i].Refresh(index * Levels.Length  +  i);
            }
            // Up is shown only when index equals count - 1; with a count of 4, that is index 3.
            GameObjectHelper.SetActiveSilent(Up.gameObject,index == count - 1);
        }
    }
}

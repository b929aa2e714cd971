/*
 * Shows one chunk of the board as a group of cell views and animates its arrival. Init activates
 * the object, turns off raycasting on the Empty4Raycast and pairs CellViews[i] with
 * chunkData.CellDatas[i]. CellDatas therefore needs at least as many entries as there are cell
 * views. PlayTween then slides the chunk in from the side named by its Direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;
using Tween = com.bribevex.SDK.Tween;

namespace com.bribevex.Context.Game.MainLogic
{
    public class ChunkElementView : AutoInjectUI
    {
        [AutoUIInject(true)] public Empty4Raycast Empty4Raycast;
        [AutoUIInject(true)] public Tween Tween;
        
        /// <summary>
        /// Filled by injection from the pattern "Cell?" with a maximum of 100; array order decides
        /// which entry of CellDatas each view receives.
        /// </summary>
        [AutoUIInject("Cell?", max: 100)] public CellElementView[] CellViews;
        
        public void Init(MainUIView view, ChunkData chunkData, bool isPlayTween = false, bool isRefresh = true)
        {
            Empty4Raycast.raycastTarget = false;
            gameObject.SetActiveSilent(true);
            for (var i = 0; i < CellViews.Length; i++)
            {
                CellViews[i].Init(view, chunkData.Index, chunkData.CellDatas[i], isRefresh);
            }


            if (isPlayTween)
            {
                PlayTween(chunkData);
            }
        }

        public void MakeGray(bool isGray, float time)
        {
            for (var i = 0; i < CellViews.Length; i++)
            {
                CellViews[i].MakeGray(isGray, time);
            }
        }

        public void Reset()
        {
            // Parks the chunk 1500 units up, the same point PlayTween starts from for Up, then
            // restores every cell's icon colour.
            RectTransform.anchoredPosition = new Vector2(0, 1500);
            
            for (var i = 0; i < CellViews.Length; i++)
            {
                CellViews[i].Reset();
            }
        }

        public void PlayTween(ChunkData chunkData)
        {
            // Even-index chunks rest at (0,0) and odd ones at (36,-36); for example, chunk 3 ends
            // at (36,-36).
            var originalPos = new Vector2(chunkData.Index % 2 == 0 ? 0 : 36, chunkData.Index % 2 == 0 ? 0 : -36);
            var fromPos = Vector2.zero;
            // The start point is 1500 units from the origin along Direction; any other value
            // leaves it at zero, so the chunk only moves to its rest point.
            switch (chunkData.Direction)
            {
                case DirectionEnumKind.Up:
                    fromPos = new Vector2(0, 1500);
                    break;
                case DirectionEnumKind.Down:
                    fromPos = new Vector2(0, -1500);
                    break;
                case DirectionEnumKind.Left:
                    fromPos = new Vector2(-1500, 0);
                    break;
                case DirectionEnumKind.Right:
                    fromPos = new Vector2(1500, 0);
                    break;
            }
            // The shared tween data is overwritten on every call, so this entry always runs for
            // 0.4 with OutQuad from fromPos to the rest point.
            Tween.TweenData.Time = 0.4f;
            Tween.TweenData.DoTweenType = Ease.OutQuad;
            Tween.TweenData.From = fromPos;
            Tween.TweenData.To = originalPos;
            Tween.PerformActing();
        }
    }
}

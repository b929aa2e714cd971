/*
 * Drives the copy of a cell that travels between the board and the container row. Init copies its
 * data from a board CellElementView. Fly either sends the copy into a container slot, hiding the
 * board cell, or returns it along a 0.4 tween that shows the board cell again, recolours the cells
 * below it and deactivates this object. Update moves the copy each frame toward a fly-in target or
 * toward a slot chosen by Move. IsReady reports false while a move, fly-back or elimination is
 * still running.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using Tween = com.bribevex.SDK.Tween;

namespace com.bribevex.Context.Game.MainLogic
{
    public class ContainerCellElementView : AutoInjectUI
    {
        [AutoUIInject("BG")] public EventTriggerListener Event;
        [AutoUIInject("BG")] public Image BG;
        [AutoUIInject("Icon")] public Image Icon;
        [AutoUIInject("Icon")] public Tween Tween;
        [AutoUIInject("SmokePuff")] public ParticleSystem SmokePuff;
        [AutoUIInject("RightPos")] public Transform RightPos;
        
        private int _chunkIndex;
        [NonSerialized] public CellData CellData;
        [NonSerialized] public MainUIView View;
        [NonSerialized] public CellElementView FromCellElementView;

        
        /// <summary>
        /// Stops Eliminate from restarting; the tween's completion callback clears it.
        /// </summary>
        private bool _isEliminating;
        
        public void Init(CellElementView cellElementView)
        {
            RectTransform.localScale = Vector3.one;
            FromCellElementView = cellElementView;
            this.CellData = cellElementView.CellData;
            // IsEliminated is reset each time a board cell is picked up.
            this.CellData.IsEliminated = false;
            View = cellElementView.View;
            if (this.CellData.IsExist)
            {
                RSpriteLoader.SetSprite(Icon, Singleton<MainLogicModel>.Instance.GetSpriteNameByIndex(this.CellData.SpriteIndex + 1));
            }
        }
        
        public bool IsReady()
        {
            return !_isMoving && !_isFlyingBack && !_isEliminating;
        }

        public void Refresh()
        {
            if (CellData != null && CellData.IsExist)
            {
                RSpriteLoader.SetSprite(Icon, Singleton<MainLogicModel>.Instance.GetSpriteNameByIndex(this.CellData.SpriteIndex + 1));
            }
        }

        public void SetIconShow()
        {
            if (!CellData.IsExist)
            {
                return;
            }
            Icon.color = CellData.IsExistUp ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
        }

        public void Eliminate()
        {
            // A second call while the first is still running does nothing, so SmokePuff plays once
            // per elimination.
            if (!_isEliminating)
            {
                _isEliminating = true;
                SmokePuff.Play();
                TweenBase.DoValueActing(value =>
                {
                    if (CellData != null)
                    {
                        return;
                    }
                    RectTransform.localScale = new Vector3(value, value, 1);
                },1, 0, 0.1f, Ease.Linear, 0, () =>
                {
                    _isEliminating = false;
                });
            }
        }

        private bool _isMoving;
        private Transform _moveToTransform;
        
        private bool _isFlyingBack;
        private int _toIndex;
        public void Move(int index)
        {
            // During a fly-in, Move only retargets the flight, so the copy lands at the new slot
            // without starting a separate move.
            if (_isFlyingIn)
            {
                _flyToTransform = View.ContainerView.Points[index].transform;
            }
            else
            {
                // Otherwise Update walks toward Points[index] until it reaches it exactly, then
                // clears _isMoving.
                _moveToTransform = View.ContainerView.Points[index].transform;
                _isMoving = true;
            }
        }

        private bool _isFlyingIn;
        private bool _isHint;
        private Action _endAction;
        private Vector3 _flyToPos;
        private Transform _flyToTransform;
        public void Fly(int toIndex = -1, bool isHint = false, Action endAction = null)
        {
            _toIndex = toIndex;
            // A toIndex of -1 means return to the board; any other value is a container target.
            var isFlyBack = toIndex == -1;
            // point is the board cell's centre expressed in this view's parent rectangle through
            // the UI camera; it is the start of a fly-in and the end of a fly-back.
            var point = RectTransform.parent.GetComponent<RectTransform>().GetCentrePointInRectangle(FromCellElementView.RectTransform, Singleton<UIModel>.Instance.UI2DCamera);
            
            // The copy is placed at the board cell only when it is not already flying back, so a
            // reversed flight continues from its current position.
            if (!isFlyBack && !_isFlyingBack)
            {
                gameObject.SetActiveSilent(true);
                FromCellElementView.BG.enabled = false;
                FromCellElementView.Icon.enabled = false;
                RectTransform.anchoredPosition = point;
            }
            
            if (!isFlyBack)
            {
                _isHint = isHint;
                // Index 0 targets the first slot, a hint targets Points[toIndex], and any other
                // index lands at the RightPos of AllCellViews[toIndex - 1]; for example, toIndex 3
                // lands beside AllCellViews[2].
                _flyToTransform = _toIndex == 0 ? View.ContainerView.Points[0].transform : (_isHint ? View.ContainerView.Points[_toIndex] : View.ContainerView.AllCellViews[_toIndex - 1].RightPos.transform);
                _endAction = endAction;
                SmokePuff.Clear();
                _isFlyingIn = true;
            }
            else
            {
                // Flying back cancels the fly-in and drops any pending end action, so Update
                // cannot run it.
                _isFlyingIn = false;
                _endAction = null;
                
                // The return starts only once; further fly-back calls are ignored while it runs.
                if (!_isFlyingBack)
                {
                    _isFlyingBack = true;
                    var fromPos = RectTransform.anchoredPosition;
                    var lastToPos = point;
                    TweenBase.DoValueActing(value =>
                    {
                        var toPos = point;
                        if (lastToPos != toPos)
                        {
                            lastToPos = toPos;
                            fromPos = RectTransform.anchoredPosition;
                        }
                        // Interpolates from the start position to point as value rises from 0 to 1
                        // over 0.4.
                        var pos = Vector2.Lerp(fromPos, toPos, value);
                        RectTransform.anchoredPosition = pos;
                    }, 0, 1, 0.4f, Ease.Linear, 0, () =>
                    {
                        _isFlyingBack = false;
                        if (endAction!=null)
                        {
                            endAction();
                            endAction = null;
                        }

                        // After landing, each cell in DownCellDatas is recoloured immediately
                        // through its own view.
                        for (var i = 0; i < FromCellElementView.CellData.DownCellDatas.Count; i++)
                        {
                            FromCellElementView.CellData.DownCellDatas[i].CellView.SetIconShow(false);
                        }
                        
                        FromCellElementView.BG.enabled = true;
                        FromCellElementView.Icon.enabled = true;
                        gameObject.SetActiveSilent(false);
                    });
                }
            }

        }

        public void Update()
        {
            if (_isFlyingIn)
            {
                // MoveTowards moves at most 3 world units per second and snaps onto the target
                // when one step covers the remaining distance, so the exact equality check below
                // is reached.
                RectTransform.position = Vector3.MoveTowards(RectTransform.position, _flyToTransform.position, Time.deltaTime * 3);
                if (RectTransform.position == _flyToTransform.position)
                {
                    // The fly-in stops only when an end action exists to run; without one, the
                    // copy keeps following the target.
                    if (_endAction != null)
                    {
                        _endAction();
                        _endAction = null;
                        _isFlyingIn = false;
                    }
                }
            }
            if (_isMoving)
            {
                RectTransform.position = Vector3.MoveTowards(RectTransform.position, _moveToTransform.position, Time.deltaTime * 3);
                if (RectTransform.position == _moveToTransform.position)
                {
                    _isMoving = false;
                }
            }
        }
    }
}

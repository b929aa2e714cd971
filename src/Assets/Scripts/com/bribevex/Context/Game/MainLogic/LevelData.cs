/*
 * Data model for a tile-matching level: stacked layers (ChunkData) of cells (CellData) on a square
 * grid, where odd layers sit half a cell toward the lower right. Init rebuilds indexes and works
 * out which cells cover which. Play then marks cells as used; a cell can be taken while nothing
 * shown covers it. RandomGenerateCellData assigns sprites in groups so that they can be
 * eliminated. Only the layout is saved; runtime state and view references are NonSerialized and
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 关卡数据：编辑器用JsonUtil保存，游戏用JsonUtility读取（只有公有字段会存盘）
    /// </summary>
    [Serializable]
    public class LevelData
    {
        //图片种类数
        public int TypeCount;
        //方块层的偏移
        public Vector3 Offset = Vector3.zero;
        //方块层的缩放
        public Vector3 Scale = Vector3.one;
        //方块层，下标大的在上层
        public List<ChunkData> ChunkDatas = new List<ChunkData>();

        /// <summary>
        /// 存在的方块数量
        /// </summary>
        public int CellCount
        {
            // Counts every cell in the layout, used or not, unlike IsDone, which looks only at
            // cells still shown.
            get
            {
                var count = 0;
                foreach (var chunkData in ChunkDatas)
                {
                    foreach (var cellData in chunkData.CellDatas)
                    {
                        if (cellData.IsExist)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// 所有方块都已取走
        /// </summary>
        public bool IsDone
        {
            get
            {
                // A level with no layers, or with no shown cells, counts as done.
                foreach (var chunkData in ChunkDatas)
                {
                    if (chunkData.GetCellDatas().Count > 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// 开局：重排下标，计算方块之间的遮挡
        /// </summary>
        public void Init()
        {
            // CellData.Index and ChunkIndex are not saved, so after loading they stay 0 until this
            // rebuilds them.
            ResetIndexs();
            foreach (var chunkData in ChunkDatas)
            {
                foreach (var cellData in chunkData.CellDatas)
                {
                    cellData.IsUsed = false;
                    cellData.IsEliminated = false;
                    cellData.UpCellDatas.Clear();
                    cellData.DownCellDatas.Clear();
                }
            }
            // Each lower layer is compared with every higher layer, so a cell records covers from
            // any layer above it, not only the next one. The cost grows with layers squared times
            // cells squared.
            for (var down = 0; down < ChunkDatas.Count; down++)
            {
                for (var up = down + 1; up < ChunkDatas.Count; up++)
                {
                    foreach (var downCell in ChunkDatas[down].CellDatas)
                    {
                        if (!downCell.IsExist)
                        {
                            continue;
                        }
                        foreach (var upCell in ChunkDatas[up].CellDatas)
                        {
                            // Links go both ways: the lower cell learns what covers it, and the
                            // upper cell learns what it covers.
                            if (upCell.IsExist && upCell.IsOverlap(downCell))
                            {
                                downCell.UpCellDatas.Add(upCell);
                                upCell.DownCellDatas.Add(downCell);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 释放对界面的引用
        /// </summary>
        public void Clear()
        {
            foreach (var chunkData in ChunkDatas)
            {
                chunkData.Clear();
            }
        }

        /// <summary>
        /// 给场上的方块分配图片，每种图片的数量都是3的倍数
        /// </summary>
        /// <param name="isRandom">是：重新随机图片种类和飞入方向；否：只打乱场上方块的图片位置</param>
        public void RandomGenerateCellData(bool isRandom = true)
        {
            var cellDatas = new List<CellData>();
            foreach (var chunkData in ChunkDatas)
            {
                // Only cells that are shown get sprites, in layer order and then cell order.
                cellDatas.AddRange(chunkData.GetCellDatas());
            }

            var spriteIndexs = new List<int>();
            if (isRandom)
            {
                // Clamped so that at least one type is used and at most
                // MainLogicModel.EveryTypeCount.
                var typeCount = Mathf.Clamp(TypeCount, 1, MainLogicModel.EveryTypeCount);
                var types = Singleton<MainLogicModel>.Instance.GetSpriteIndexs(typeCount);
                var directions = Singleton<MainLogicModel>.Instance.GetDirectionType(ChunkDatas.Count);
                // Layers beyond the number of directions returned keep their current Direction.
                for (var i = 0; i < ChunkDatas.Count && i < directions.Count; i++)
                {
                    ChunkDatas[i].Direction = directions[i];
                }
                // Fills whole groups of EliminateCount with one sprite each, going round the
                // types. Example with groups of three, 10 cells and types [a,b]: a a a b b b a a
                // a, and the loop below adds one more a.
                for (var i = 0; i < cellDatas.Count / MainLogicModel.EliminateCount; i++)
                {
                    for (var j = 0; j < MainLogicModel.EliminateCount; j++)
                    {
                        spriteIndexs.Add(types[i % types.Count]);
                    }
                }
                // Cells left after the last full group all get the first type.
                while (spriteIndexs.Count < cellDatas.Count)
                {
                    spriteIndexs.Add(types[0]);
                }
            }
            else
            {
                // Keeps the sprites already on the board, so the mix of types stays the same and
                // only their places change.
                foreach (var cellData in cellDatas)
                {
                    spriteIndexs.Add(cellData.SpriteIndex);
                }
            }

            //洗牌
            for (var i = spriteIndexs.Count - 1; i > 0; i--)
            {
                // Random.Range with int bounds excludes the maximum, so j is in 0..i, as a
                // Fisher–Yates shuffle needs.
                var j = UnityEngine.Random.Range(0, i + 1);
                var temp = spriteIndexs[i];
                spriteIndexs[i] = spriteIndexs[j];
                spriteIndexs[j] = temp;
            }
            for (var i = 0; i < cellDatas.Count; i++)
            {
                cellDatas[i].SpriteIndex = spriteIndexs[i];
            }
        }

        public void AddChunkData(ChunkData chunkData)
        {
            ChunkDatas.Add(chunkData);
            // Indexes are rebuilt at once, but cover links are rebuilt only by Init.
            ResetIndexs();
        }

        public void RemoveChunkData(ChunkData chunkData)
        {
            ChunkDatas.Remove(chunkData);
            ResetIndexs();
        }

        /// <summary>
        /// 交换两层的上下顺序
        /// </summary>
        public void Exchange(int index1, int index2)
        {
            // An index out of range makes this do nothing. After a swap the layers' parity can
            // change, which changes IsOverlap, so Init is needed before play.
            if (index1 < 0 || index1 >= ChunkDatas.Count || index2 < 0 || index2 >= ChunkDatas.Count)
            {
                return;
            }
            var temp = ChunkDatas[index1];
            ChunkDatas[index1] = ChunkDatas[index2];
            ChunkDatas[index2] = temp;
            ResetIndexs();
        }

        public ChunkData GetChunkData(int index)
        {
            if (index < 0 || index >= ChunkDatas.Count)
            {
                return null;
            }
            return ChunkDatas[index];
        }

        /// <summary>
        /// 下标跟随层的顺序；下标变了的层，它的编辑界面按新下标重建
        /// </summary>
        private void ResetIndexs()
        {
            for (var i = 0; i < ChunkDatas.Count; i++)
            {
                var chunkData = ChunkDatas[i];
                // An editor view built for the old index is destroyed and left null, so the editor
                // has to build a new one.
                if (chunkData.Index != i && chunkData.EditorChunkView != null)
                {
                    GameObjectHelper.Destroy(chunkData.EditorChunkView.gameObject);
                    chunkData.EditorChunkView = null;
                }
                chunkData.Index = i;
                // Each cell's ChunkIndex and Index are set from its layer and its place in the
                // list, so this is what fixes them after loading.
                for (var j = 0; j < chunkData.CellDatas.Count; j++)
                {
                    chunkData.CellDatas[j].ChunkIndex = i;
                    chunkData.CellDatas[j].Index = j;
                }
            }
        }
    }

    /// <summary>
    /// 一层方块：MaxLength x MaxLength的格子，奇数层错开半个格子
    /// </summary>
    [Serializable]
    public class ChunkData
    {
        public int Index;
        //飞入方向 DirectionEnumKind
        public int Direction;
        public List<CellData> CellDatas = new List<CellData>();

        [NonSerialized] public ChunkElementView ChunkView;
        [NonSerialized] public EditorChunkElementView EditorChunkView;

        /// <summary>
        /// Used when deserializing; a layer made this way has no cells until the data fills them.
        /// </summary>
        public ChunkData()
        {
        }

        public ChunkData(int index)
        {
            Index = index;
            // Fills all MaxLength x MaxLength slots, each with IsExist false, so an editor can
            // then switch cells on.
            for (var i = 0; i < MainLogicModel.MaxLength * MainLogicModel.MaxLength; i++)
            {
                CellDatas.Add(new CellData { ChunkIndex = index, Index = i });
            }
        }

        /// <summary>
        /// 场上可以直接取走的方块（存在、没被取走、没被压住）
        /// </summary>
        public List<CellData> GetActiveCellDatas()
        {
            var result = new List<CellData>();
            foreach (var cellData in CellDatas)
            {
                // A cell counts as free only if none of the cells covering it are still shown;
                // taking the covering cells frees it.
                if (cellData.IsShow && !cellData.IsExistUp)
                {
                    result.Add(cellData);
                }
            }
            return result;
        }

        /// <summary>
        /// 场上的方块（存在、没被取走）
        /// </summary>
        public List<CellData> GetCellDatas()
        {
            var result = new List<CellData>();
            foreach (var cellData in CellDatas)
            {
                if (cellData.IsShow)
                {
                    result.Add(cellData);
                }
            }
            return result;
        }

        /// <summary>
        /// 释放对界面的引用，编辑界面一并销毁
        /// </summary>
        public void Clear()
        {
            if (EditorChunkView != null)
            {
                GameObjectHelper.Destroy(EditorChunkView.gameObject);
                EditorChunkView = null;
            }
            ChunkView = null;
            foreach (var cellData in CellDatas)
            {
                cellData.Clear();
            }
        }
    }

    /// <summary>
    /// 一个格子
    /// </summary>
    [Serializable]
    public class CellData
    {
        //格子上有方块
        public bool IsExist;

        //在层中的下标（行 = Index / MaxLength，列 = Index % MaxLength）
        [NonSerialized] public int Index;
        /// <summary>
        /// Not saved; ResetIndexs sets it from the layer's place, and its parity decides the
        /// half-cell shift in IsOverlap.
        /// </summary>
        [NonSerialized] public int ChunkIndex;
        //图片下标
        [NonSerialized] public int SpriteIndex;
        //已被取走（在槽里或已消除）
        [NonSerialized] public bool IsUsed;
        //在槽里等待消除
        [NonSerialized] public bool IsEliminated;
        [NonSerialized] public CellElementView CellView;
        //压住它的方块
        [NonSerialized] public List<CellData> UpCellDatas = new List<CellData>();
        //它压住的方块
        [NonSerialized] public List<CellData> DownCellDatas = new List<CellData>();

        /// <summary>
        /// 在场上显示
        /// </summary>
        public bool IsShow => IsExist && !IsUsed;

        /// <summary>
        /// 被上层的方块压住
        /// </summary>
        public bool IsExistUp
        {
            get
            {
                // Cells that were taken no longer cover anything, so a cell can be taken once
                // every cell above it is used.
                foreach (var cellData in UpCellDatas)
                {
                    if (cellData.IsShow)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 两个格子是否重叠：以半个格子为单位，奇数层向右下错开半个格子
        /// </summary>
        public bool IsOverlap(CellData other)
        {
            // Positions are in half-cell units: column or row times 2, plus 1 on odd layers.
            // Example: index 0 on layer 0 is (0,0), and index 0 on layer 1 is (1,1).
            int x1 = Index % MainLogicModel.MaxLength * 2 + ChunkIndex % 2, y1 = Index / MainLogicModel.MaxLength * 2 + ChunkIndex % 2;
            int x2 = other.Index % MainLogicModel.MaxLength * 2 + other.ChunkIndex % 2, y2 = other.Index / MainLogicModel.MaxLength * 2 + other.ChunkIndex % 2;
            // Overlap means the positions differ by less than one whole cell on both axes. (0,0)
            // and (1,1) overlap, and so do cells at the same index on layers of the same parity.
            // Cells next to each other on one layer are 2 apart and do not.
            return Math.Abs(x1 - x2) < 2 && Math.Abs(y1 - y2) < 2;
        }

        /// <summary>
        /// 释放对界面的引用
        /// </summary>
        public void Clear()
        {
            CellView = null;
        }
    }
}

/*
 * Keeps the tray of container slots that tiles land in, and runs the matching rules on it.
 * AllCellViews holds the slots in logical order, and that order changes as tiles are inserted
 * beside equal sprites and as matched slots are moved to the end. Add places a tile,
 * CheckEliminate finds and marks a run, and Eliminate clears the run and then slides the later
 * tiles left with Move. Hint and Revocation reuse the same ordering to pick cells automatically or
 * to undo the last placement.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
	public class ContainerElementView : UIElementView
	{
		[AutoUIInject("Cell?", 0, 7)]
		public ContainerCellElementView[] CellViews;

		/// <summary>
		/// Logical slot order, seeded from CellViews. Add and Eliminate reorder this list, while
		/// CellViews keeps the fixed order the views were injected in.
		/// </summary>
		public List<ContainerCellElementView> AllCellViews = new List<ContainerCellElementView>();

		[AutoUIInject("Points/?", 0, 7)]
		public RectTransform[] Points;

		[AutoUIInject("BG")]
		public RectTransform BG;

		public MainUIView _view;

		public ContainerElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
			: base(elementViewTransform, onClickDelegate)
		{
		}

		public void Init(MainUIView view)
		{
			_view = view;
			// Seeds the list only on the first call, so a later Init keeps the current order and
			// just empties the slots.
			if (AllCellViews.Count <= 0)
			{
				foreach (ContainerCellElementView item in CellViews)
				{
					AllCellViews.Add(item);
				}
			}
			Clear();
		}

		public void Refresh()
		{
			foreach (ContainerCellElementView item in CellViews)
			{
				item.Refresh();
			}
		}

		public void ResetSiblingIndex()
		{
			// The offset of two puts every slot after the first two siblings and makes draw order
			// follow logical order.
			for (int i = 0; i < AllCellViews.Count; i++)
			{
				AllCellViews[i].transform.SetSiblingIndex(i + 2);
			}
		}

		public int FreeCount()
		{
			int count = 0;
			foreach (ContainerCellElementView cellView in AllCellViews)
			{
				if (cellView.CellData == null)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// An empty list counts as full here, and also as dead below.
		/// </summary>
		public bool IsFull()
		{
			foreach (ContainerCellElementView cellView in AllCellViews)
			{
				if (cellView.CellData == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True only when every slot holds a tile that is not already marked for elimination, so no
		/// pending match can free space.
		/// </summary>
		public bool IsDead()
		{
			foreach (ContainerCellElementView cellView in AllCellViews)
			{
				if (cellView.CellData == null || cellView.CellData.IsEliminated)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the occupied slot just before the first empty one, which is the most recently
		/// placed tile, or null if slot 0 is empty.
		/// </summary>
		public ContainerCellElementView NoFreeCellElementView()
		{
			ContainerCellElementView result = null;
			for (int i = 0; i < AllCellViews.Count; i++)
			{
				if (AllCellViews[i].CellData == null)
				{
					break;
				}
				result = AllCellViews[i];
			}
			return result;
		}

		public ContainerCellElementView GetFirstFreeCellElementView()
		{
			for (int i = 0; i < AllCellViews.Count; i++)
			{
				if (AllCellViews[i].CellData == null)
				{
					return AllCellViews[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the slot index a tile would take, and places it there only when isAdd is true.
		/// With isAdd false it is a pure query, which HintFly uses. The result is -1 only if no
		/// slot qualifies.
		/// </summary>
		public int Add(CellElementView cellElementView, bool isAdd)
		{
			for (int i = 0; i < AllCellViews.Count; i++)
			{
				if (AllCellViews[i].CellData == null)
				{
					if (isAdd)
					{
						AllCellViews[i].Init(cellElementView);
						ResetSiblingIndex();
					}
					return i;
				}
				// Inserts just after a run of the same sprite, unless the slot three back also
				// matches. Example: with a tray of [A, B, empty] and A arriving, i=1 qualifies
				// (previous is A, current is B, i<3), so the result is [A, A, B].
				if (i != 0 && AllCellViews[i - 1].CellData.SpriteIndex == cellElementView.CellData.SpriteIndex && AllCellViews[i].CellData.SpriteIndex != cellElementView.CellData.SpriteIndex && (i < 3 || AllCellViews[i - 3].CellData.SpriteIndex != cellElementView.CellData.SpriteIndex))
				{
					if (isAdd)
					{
						ContainerCellElementView firstFreeCellElementView = GetFirstFreeCellElementView();
						if (firstFreeCellElementView == null)
						{
							LogManager.LogError("firstFreeCellView == null");
						}
						// Moves the empty slot view into position i, shifting later tiles right by
						// one. Move(i+1) then animates them into their new slots.
						AllCellViews.Remove(firstFreeCellElementView);
						AllCellViews.Insert(i, firstFreeCellElementView);
						AllCellViews[i].Init(cellElementView);
						ResetSiblingIndex();
						Move(i + 1);
					}
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Scans the occupied slots that are not yet marked, in order. It resets whenever the
		/// sprite changes, and the first run that reaches EliminateCount is marked IsEliminated, so
		/// later scans and IsDead skip it. Empty or marked slots are skipped without breaking a
		/// run. It returns null when there is no match.
		/// </summary>
		public List<ContainerCellElementView> CheckEliminate()
		{
			List<ContainerCellElementView> list = new List<ContainerCellElementView>();
			for (int i = 0; i < AllCellViews.Count; i++)
			{
				if (AllCellViews[i].CellData == null || AllCellViews[i].CellData.IsEliminated)
				{
					continue;
				}
				if (list.Count > 0 && list[0].CellData.SpriteIndex != AllCellViews[i].CellData.SpriteIndex)
				{
					list.Clear();
				}
				list.Add(AllCellViews[i]);
				if (list.Count >= MainLogicModel.EliminateCount)
				{
					for (int j = 0; j < list.Count; j++)
					{
						list[j].CellData.IsEliminated = true;
					}
					return list;
				}
			}
			return null;
		}

		public void Eliminate(List<ContainerCellElementView> eliminateCellViews)
		{
			// Captured before the delayed reordering, so the later Move still uses the run's
			// original position.
			int lastIndex = AllCellViews.IndexOf(eliminateCellViews[2]);
			ManagerMediator.TaskQueueManager.DelayAction(delegate
			{
				ManagerMediator.AudioManager.PlayAudio(AudioId.Eliminate);
				ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.EliminateGlow, BG.transform).Play(delegate(GameObject go)
				{
					if (go != null)
					{
						// The glow is centred on the run's second cell.
						go.GetComponent<RectTransform>().anchoredPosition = eliminateCellViews[1].RectTransform.anchoredPosition;
					}
				});
				for (int i = 0; i < eliminateCellViews.Count; i++)
				{
					if (eliminateCellViews[i].CellData != null)
					{
						eliminateCellViews[i].CellData.IsEliminated = false;
					}
					eliminateCellViews[i].CellData = null;
					ContainerCellElementView containerCellElementView = eliminateCellViews[i];
					if (containerCellElementView == null)
					{
						LogManager.LogError("cellView == null");
					}
					AllCellViews.Remove(containerCellElementView);
					// Matched slots go to the end of the logical order, and the tiles after them
					// shift down by the run length.
					AllCellViews.Add(containerCellElementView);
				}
				for (int j = 0; j < eliminateCellViews.Count; j++)
				{
					eliminateCellViews[j].Eliminate();
				}
			}, 0.2f);
			ManagerMediator.TaskQueueManager.DelayAction(delegate
			{
				// Example: a run at 2, 3 and 4 with EliminateCount 3 gives lastIndex 4 and
				// Move(2), which animates the tiles that moved from 5 and later into 2 and later.
				Move(lastIndex + 1 - MainLogicModel.EliminateCount);
			}, 0.4f);
		}

		public void Hint()
		{
			// With an empty tray, the first sprite among the active board cells to collect
			// EliminateCount cells is flown in whole. Chunks are scanned from last to first.
			if (AllCellViews[0].CellData == null)
			{
				Dictionary<int, List<CellData>> spriteCellDatas = new Dictionary<int, List<CellData>>();
				for (int chunkIndex = Singleton<MainLogicModel>.Instance.LevelData.ChunkDatas.Count - 1; chunkIndex >= 0; chunkIndex--)
				{
					List<CellData> activeCellDatas = Singleton<MainLogicModel>.Instance.LevelData.ChunkDatas[chunkIndex].GetActiveCellDatas();
					if (activeCellDatas.Count <= 0)
					{
						continue;
					}
					bool isFound = false;
					for (int i = 0; i < activeCellDatas.Count; i++)
					{
						if (!spriteCellDatas.ContainsKey(activeCellDatas[i].SpriteIndex))
						{
							spriteCellDatas.Add(activeCellDatas[i].SpriteIndex, new List<CellData>());
						}
						if (spriteCellDatas.ContainsKey(activeCellDatas[i].SpriteIndex))
						{
							spriteCellDatas[activeCellDatas[i].SpriteIndex].Add(activeCellDatas[i]);
							if (spriteCellDatas[activeCellDatas[i].SpriteIndex].Count >= MainLogicModel.EliminateCount)
							{
								HintFly(spriteCellDatas[activeCellDatas[i].SpriteIndex]);
								isFound = true;
								break;
							}
						}
					}
					if (isFound)
					{
						break;
					}
				}
				return;
			}
			Dictionary<int, List<CellData>> traySpriteCellDatas = new Dictionary<int, List<CellData>>();
			int mostSpriteIndex = -1;
			int mostCount = 0;
			for (int j = 0; j < AllCellViews.Count; j++)
			{
				if (AllCellViews[j].CellData == null || AllCellViews[j].CellData.IsEliminated)
				{
					continue;
				}
				int spriteIndex = AllCellViews[j].CellData.SpriteIndex;
				if (!traySpriteCellDatas.ContainsKey(spriteIndex))
				{
					traySpriteCellDatas.Add(spriteIndex, new List<CellData>());
				}
				traySpriteCellDatas[spriteIndex].Add(AllCellViews[j].CellData);
				// The first sprite seen starts as the leader with count one. A later sprite takes
				// the lead only with a strictly higher count, so ties keep the earlier one.
				if (mostSpriteIndex == -1)
				{
					mostSpriteIndex = spriteIndex;
					mostCount++;
				}
				if (traySpriteCellDatas[spriteIndex].Count > mostCount)
				{
					mostSpriteIndex = spriteIndex;
					mostCount = traySpriteCellDatas[spriteIndex].Count;
				}
			}
			// Gives up when the tray lacks room. Example: with 7 slots and EliminateCount 3, five
			// distinct sprites give 5+2=7 and the hint goes ahead, while six give 8 and it stops.
			if (traySpriteCellDatas.Count + MainLogicModel.EliminateCount - 1 > AllCellViews.Count)
			{
				return;
			}
			List<CellData> list = new List<CellData>();
			for (int chunkIndex = Singleton<MainLogicModel>.Instance.LevelData.ChunkDatas.Count - 1; chunkIndex >= 0; chunkIndex--)
			{
				List<CellData> activeCellDatas = Singleton<MainLogicModel>.Instance.LevelData.ChunkDatas[chunkIndex].GetActiveCellDatas();
				if (activeCellDatas.Count <= 0)
				{
					continue;
				}
				for (int k = 0; k < activeCellDatas.Count; k++)
				{
					if (activeCellDatas[k].SpriteIndex == mostSpriteIndex)
					{
						// mostCount goes on from the tray count, so only the missing cells are
						// taken from the board.
						mostCount++;
						list.Add(activeCellDatas[k]);
						if (mostCount >= MainLogicModel.EliminateCount)
						{
							break;
						}
					}
				}
				if (mostCount >= MainLogicModel.EliminateCount)
				{
					HintFly(list);
					return;
				}
			}
		}

		/// <summary>
		/// Orders the cells greedily. Each target point, starting at the slot Add would choose for
		/// the first cell, takes the nearest remaining cell. The cells are then clicked in that
		/// order through the main view as hint clicks. The list passed in ends up empty.
		/// </summary>
		private void HintFly(List<CellData> cellDatas)
		{
			if (cellDatas.Count <= 0)
			{
				return;
			}
			int index = Add(cellDatas[0].CellView, false);
			List<CellData> list = new List<CellData>();
			for (int count = cellDatas.Count, i = 0; i < count; i++)
			{
				CellData cellData = cellDatas[0];
				for (int j = 1; j < cellDatas.Count; j++)
				{
					if ((Points[index].transform.position - cellDatas[j].CellView.transform.position).sqrMagnitude < (Points[index].transform.position - cellData.CellView.transform.position).sqrMagnitude)
					{
						cellData = cellDatas[j];
					}
				}
				index++;
				list.Add(cellData);
				cellDatas.Remove(cellData);
			}
			foreach (CellData item in list)
			{
				_view.ClickElementViewPre(item.CellView, item.ChunkIndex);
				_view.ClickElementView(isHint: true);
			}
		}

		public void Move(int startIndex)
		{
			// Out-of-range starts are ignored, so a start of -1 or one past the end is safe.
			if (startIndex >= AllCellViews.Count || startIndex < 0)
			{
				return;
			}
			for (int i = startIndex; i < AllCellViews.Count; i++)
			{
				if (AllCellViews[i].CellData != null)
				{
					AllCellViews[i].Move(i);
				}
			}
		}

		public void Fly(int toIndex, bool isHint, Action endAction)
		{
			AllCellViews[toIndex].Fly(toIndex, isHint, endAction);
		}

		public bool Revocation()
		{
			// Undoes the latest placement: the last occupied slot before the first gap.
			ContainerCellElementView containerCellElementView = NoFreeCellElementView();
			if (containerCellElementView == null)
			{
				return false;
			}
			if (!containerCellElementView.IsReady())
			{
				LogManager.LogError("Revocation no ready");
				return false;
			}
			// A tile already marked for elimination cannot be taken back.
			if (containerCellElementView.CellData == null || containerCellElementView.CellData.IsEliminated)
			{
				return false;
			}
			// Clears every pending elimination mark, since removing a tile may break a run that
			// was already found.
			foreach (ContainerCellElementView cellView in AllCellViews)
			{
				if (cellView.CellData != null)
				{
					cellView.CellData.IsEliminated = false;
				}
			}
			// Index -1 is passed as the Fly target. The tile is marked unused and its slot is
			// emptied.
			containerCellElementView.Fly(-1, isHint: false, null);
			containerCellElementView.CellData.IsUsed = false;
			containerCellElementView.CellData = null;
			return true;
		}

		public void PlayEffect(bool isDead, bool isEliminate)
		{
			foreach (ContainerCellElementView cellView in CellViews)
			{
				// isDead wins over isEliminate. With neither set, the tween stops and the icon
				// returns to white.
				if (isDead)
				{
					cellView.Tween.TweenData.To = new Vector4(1f, 0.5f, 0.5f, 1f);
					cellView.Tween.KillActing();
					cellView.Tween.PerformActing();
				}
				else if (isEliminate)
				{
					cellView.Tween.TweenData.To = new Vector4(0.5f, 0.5f, 0.5f, 1f);
					cellView.Tween.KillActing();
					cellView.Tween.PerformActing();
				}
				else
				{
					cellView.Tween.KillActing();
					cellView.Icon.color = Color.white;
				}
			}
		}

		public void Clear()
		{
			// Works on CellViews rather than AllCellViews, so every view is reset and hidden
			// whatever the current logical order.
			foreach (ContainerCellElementView cellView in CellViews)
			{
				if (cellView.CellData != null)
				{
					cellView.CellData.IsEliminated = false;
				}
				cellView.CellData = null;
				cellView.FromCellElementView = null;
				cellView.Icon.color = Color.white;
				cellView.BG.raycastTarget = false;
				GameObjectHelper.SetActiveSilent(cellView.Transform.gameObject, false);
			}
		}
	}
}

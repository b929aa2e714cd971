/*
 * Keeps a tree of red-point flags keyed by int id. Each node stores its parent id, its own id, a
 * shown flag and a list of child ids. InitRedPoint builds the tree, and it must run for an id
 * before SetRedPoint can use it. Showing a node marks it and every ancestor as shown. Hiding a
 * node clears it and then recomputes each ancestor from the leaves below it. A lookup of an
 * unknown id logs an error.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using DataPacker;
using Wintellect.PowerCollections;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    public class UIRedPointManager : Singleton<UIRedPointManager>
    {
        /// <summary>
        /// LastId is the parent id, and a value of zero or less marks a root. NodeIdList holds the
        /// ids of the children.
        /// </summary>
        private class RedPoint
        {
            public int LastId;

            public int SelfId;

            public bool IsShow;

            public List<int> NodeIdList;
        }
        private readonly Dictionary<int, RedPoint> RedPointsDictionary = new Dictionary<int, RedPoint>();

        public void SetRedPoint(RedPointNameDefine.RedPointNameType id, bool show)
        {
            SetRedPoint((int)id, show);
        }

        /// <summary>
        /// Setting the state a node already has returns without doing anything. Example: node 1 has
        /// leaves 2 and 3, and both are shown. Hiding 2 clears 2, then recomputes node 1 from 2
        /// (false) and 3 (true), so node 1 stays shown.
        /// </summary>
        public void SetRedPoint(int id, bool show)
        {
            {
                RedPoint redPoint;
                RedPointsDictionary.TryGetValue(id, out redPoint);
                if (redPoint != null)
                {
                    if (redPoint.IsShow == show)
                    {
                        return;
                    }

                    redPoint.IsShow = show;
                    if (show)
                    {
                        SetRedPointShow(redPoint.SelfId);
                    }
                    else
                    {
                        // Recomputation starts at the parent because this node's own flag has just
                        // been set to false.
                        SetRedPointFalse(redPoint.LastId);
                    }
                }
                else
                {
                    LogManager.LogError("找不到红点Id = " + id);
                    return;
                }
            }
        }

        /// <summary>
        /// Clears this node and its descendants depth-first. The walk stops at any node that is
        /// already hidden, so shown nodes below a hidden one keep their flag. Ancestors are not
        /// updated.
        /// </summary>
        public void SetAllRedPointFalseFromSelfId(int id)
        {
            RedPoint redPoint;
            RedPointsDictionary.TryGetValue(id, out redPoint);
            if (redPoint != null)
            {
                if (!redPoint.IsShow)
                {
                    return;
                }
                redPoint.IsShow = false;
                for (int i = 0; i < redPoint.NodeIdList.Count; i++)
                {
                    SetAllRedPointFalseFromSelfId(redPoint.NodeIdList[i]);
                }
            }
        }

        /// <summary>
        /// For an existing id, only a positive nodeId not yet in the list is added as a child, and
        /// lastNode is ignored. A new node gets lastNode as its parent and starts hidden. Each
        /// child still needs its own call, naming this id as lastNode, so the upward link exists.
        /// </summary>
        public void InitRedPoint(int id, int nodeId, int lastNode)
        {
            RedPoint redPoint;
            RedPointsDictionary.TryGetValue(id, out redPoint);
            if (redPoint != null)
            {
                if (nodeId > 0)
                {
                    if (!(redPoint.NodeIdList.Contains(nodeId)))
                    {
                        redPoint.NodeIdList.Add(nodeId);
                    }
                    return;
                }
            }
            else
            {
                RedPoint newRedPoint = new RedPoint
                {
                    LastId = lastNode,
                    SelfId = id,
                    IsShow = false,
                    NodeIdList = new List<int>()
                };
                if (nodeId > 0)
                {
                    newRedPoint.NodeIdList.Add(nodeId);
                }
                RedPointsDictionary.Add(id, newRedPoint);
            }
        }

        /// <summary>
        /// Resets every flag to hidden but keeps the tree, so InitRedPoint does not need to run
        /// again.
        /// </summary>
        public void Clear()
        {
            foreach (KeyValuePair<int, RedPoint> keyValuePair in RedPointsDictionary)
            {
                keyValuePair.Value.IsShow = false;
            }
        }
        /// <summary>
        /// Walks parent ids upward, setting each node shown, until it reaches a parent id of zero
        /// or less.
        /// </summary>
        private void SetRedPointShow(int selfId)
        {
            RedPoint redPoint;
            RedPointsDictionary.TryGetValue(selfId, out redPoint);
            if (redPoint != null)
            {
                redPoint.IsShow = true;
                if (redPoint.LastId > 0)
                {
                    SetRedPointShow(redPoint.LastId);
                }
            }
            else
            {
                LogManager.LogError("找不到红点Id = " + selfId);
            }
        }
        /// <summary>
        /// Each ancestor's flag is replaced by the state derived from its leaves, not simply set to
        /// false.
        /// </summary>
        private void SetRedPointFalse(int selfId)
        {
            RedPoint redPoint;
            RedPointsDictionary.TryGetValue(selfId, out redPoint);
            if (redPoint != null)
            {
                redPoint.IsShow = GetRedPointStateById(redPoint.SelfId);
                if (redPoint.LastId > 0)
                {
                    SetRedPointFalse(redPoint.LastId);
                }
            }
        }
        /// <summary>
        /// A node with children is shown if any descendant leaf is shown, and its own stored flag
        /// is ignored. A leaf returns its own flag. An unknown id counts as hidden.
        /// </summary>
        private bool GetRedPointStateById(int id)
        {
            RedPoint redPoint;
            RedPointsDictionary.TryGetValue(id, out redPoint);
            if (redPoint != null)
            {
                if (redPoint.NodeIdList.Count > 0)
                {
                    for (int i = 0; i < redPoint.NodeIdList.Count; i++)
                    {
                        if (GetRedPointStateById(redPoint.NodeIdList[i]))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return redPoint.IsShow;
                }
            }
            return false;
        }

        /// <summary>
        /// 通过红点Id 获取红点是否需要显示
        /// </summary>
        /// <param name="selfId">节点的id</param>
        public bool GetShowOrHideRedPointByRedId(RedPointNameDefine.RedPointNameType selfId)
        {
            return GetShowOrHideRedPointByRedId((int)selfId);
        }

        /// <summary>
        /// Returns the stored flag without recomputing it from the children.
        /// </summary>
        public bool GetShowOrHideRedPointByRedId(int selfId)
        {
            RedPoint redPoint;
            RedPointsDictionary.TryGetValue(selfId, out redPoint);
            if (redPoint != null)
            {
                return redPoint.IsShow;
            }
            else
            {
                LogManager.LogError("找不到红点Id = " + selfId);
                return false;
            }
        }

        /// <summary>
        /// 临时方法，把显示为True的节点全部打印
        /// </summary>
        /// <param name="selfId">节点的id</param>
        public void CheckRedPointIsTrueId(int selfId)
        {
            RedPoint redPoint;
            RedPointsDictionary.TryGetValue(selfId, out redPoint);
            if (redPoint != null)
            {
                if (redPoint.IsShow)
                {
                    LogManager.LogError("显示true的Id = " + selfId);
                }

                for (int i = 0; i < redPoint.NodeIdList.Count; i++)
                {
                    CheckRedPointIsTrueId(redPoint.NodeIdList[i]);
                }
            }
            else
            {
                LogManager.LogError("找不到红点Id = " + selfId);
                return;
            }
        }
    }
}

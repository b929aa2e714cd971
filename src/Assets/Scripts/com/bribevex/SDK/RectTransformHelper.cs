/*
 * Extension methods on RectTransform for Unity UI layout: copying a rect's layout values,
 * converting positions between world, screen and a parent rect's local space, reading and changing
 * canvas sorting, stacking children in a column or row, tinting every Image and Text under a node,
 * and keeping a popup next to a target while inside a canvas. Most position work goes through
 * GetPointInRectangle, which projects a world point to the screen with the caller's camera and
 * then maps it into a rect's local space with the UI camera held by Singleton<UIModel>.
 * GetCentrePoint then shifts that pivot position to the rect's centre. AutoAlignInsideOfCanvas
 * calls AnchorTo, which uses GetRectOffset to line edges up, and then MoveInsideToArea, which
 * pushes the result back inside the canvas. Size checks read sizeDelta, so they match the visible
 * size only for rects whose anchors coincide.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


using Debug = UnityEngine.Debug;
using Math = System.Math;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    public static class RectTransformHelper
    {
        /// <summary>
        /// Horizontal choice read by SetAnchor, which turns it into anchor and pivot x values, and
        /// by GetRectOffset, which turns it into an offset from that edge to the centre; Center and
        /// Stretch both give a zero offset there.
        /// </summary>
        public enum HorizontalAnchorType
        {
            Left,
            Center,
            Right,
            Stretch
        }

        /// <summary>
        /// Vertical counterpart of HorizontalAnchorType, used the same way; Top maps to y = 1 and
        /// Bottom to y = 0, matching Unity's upward y axis.
        /// </summary>
        public enum VerticalAnchorType
        {
            Top,
            Middle,
            Bottom,
            Stretch
        }

        public static Vector2 FirstAnchorePos;

        /// <summary>
        /// Builds a new GameObject with the same name and copies only the RectTransform layout
        /// values onto it; children, other components and the parent are not copied, so the copy
        /// starts with no parent. Returns null for a null source.
        /// </summary>
        public static RectTransform Clone(this RectTransform rectTransform)
        {
            if (null == rectTransform)
            {
                return null;
            }

            RectTransform tempRectTransform = new GameObject(rectTransform.name).AddComponent<RectTransform>();
            if (null == tempRectTransform)
            {
                return null;
            }

            tempRectTransform.anchoredPosition3D = rectTransform.anchoredPosition3D;
            tempRectTransform.anchorMax = rectTransform.anchorMax;
            tempRectTransform.anchorMin = rectTransform.anchorMin;
            tempRectTransform.offsetMax = rectTransform.offsetMax;
            tempRectTransform.offsetMin = rectTransform.offsetMin;
            tempRectTransform.pivot = rectTransform.pivot;
            tempRectTransform.sizeDelta = rectTransform.sizeDelta;
            tempRectTransform.anchorMax = rectTransform.anchorMax;

            return tempRectTransform;
        }

        public static Vector2 GetCentrePoint(this RectTransform rectTransform)
        {
            // Moves from the pivot to the centre by adding sizeDelta * (0.5 - pivot) on each axis.
            // Example: anchoredPosition (100, 50), sizeDelta (200, 80), pivot (0, 1) gives x = 100
            // + 200 * 0.5 = 200 and y = 50 + 80 * -0.5 = 10.
            return new Vector2(rectTransform.anchoredPosition.x + rectTransform.sizeDelta.x * (0.5f - rectTransform.pivot.x), rectTransform.anchoredPosition.y + rectTransform.sizeDelta.y * (0.5f - rectTransform.pivot.y));
        }

        public static Vector2 GetCentrePointInRectangle(this RectTransform parentRectTransform, RectTransform childRectTransform, Camera childCamera)
        {
            // The child's world position is its pivot, so after mapping it into the parent's space
            // the pivot-to-centre shift (GetCentrePoint minus anchoredPosition) is added to land
            // on the child's centre.
            return parentRectTransform.GetPointInRectangle(childRectTransform.position, childCamera) + childRectTransform.GetCentrePoint() - childRectTransform.anchoredPosition;
        }

        public static Vector2 GetPointInRectangle(this RectTransform parentRectTransform, Vector3 childWorldPosition, Camera childCamera)
        {
            Vector2 vector2;

            // Two steps: childCamera turns the world point into a screen point, then the shared
            // UI2DCamera turns that screen point into the parent's local coordinates, measured
            // from the parent's pivot. childCamera must not be null because it is called directly.
            // The bool result of the conversion is not checked.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, childCamera.WorldToScreenPoint(childWorldPosition),
                Singleton<UIModel>.Instance.UI2DCamera, out vector2);
            return vector2;
        }

        public static SortingLayerType GetSortingLayerType(this RectTransform rectTransform)
        {
            // Unity's GetComponentInParent also checks the object itself, so the nearest Canvas on
            // the object or its ancestors decides the layer.
            Canvas canvas = rectTransform.transform.GetComponentInParent<Canvas>();
            if (null == canvas)
            {
                LogManager.LogError("Is not a ui because don't has a parent with canvas ", rectTransform.name);
                return SortingLayerType.Default;
            }

            // A root canvas, or a nested one that overrides sorting, uses its own sorting layer;
            // any other nested canvas inherits the root's. The layer name is parsed into
            // SortingLayerType, falling back to Default when it does not parse.
            if (canvas.isRootCanvas || canvas.overrideSorting)
            {
                return StringUtils.ToEnum(canvas.sortingLayerName, SortingLayerType.Default); ;
            }

            if (null == canvas.rootCanvas)
            {
                LogManager.LogError("Invalid root canvas");
                return SortingLayerType.Default;
            }

            return StringUtils.ToEnum(canvas.rootCanvas.sortingLayerName, SortingLayerType.Default);
        }

        public static int GetOrderInLayer(this RectTransform rectTransform)
        {
            Canvas canvas = rectTransform.transform.GetComponentInParent<Canvas>();
            if (null == canvas)
            {
                LogManager.LogError("Is not a ui because don't has a parent with canvas ", rectTransform.name);
                return 0;
            }

            // Same canvas rules as GetSortingLayerType, but reading sortingOrder; 0 is returned
            // when no canvas or root canvas is found.
            if (canvas.isRootCanvas || canvas.overrideSorting)
            {
                return canvas.sortingOrder;
            }

            if (null == canvas.rootCanvas)
            {
                LogManager.LogError("Invalid root canvas");
                return 0;
            }

            return canvas.rootCanvas.sortingOrder;
        }

        public static void SetSortingLayerType(this RectTransform rectTransform, SortingLayerType sortingLayerType)
        {
            // The early return compares against the current layer, so asking for Default on an
            // object without a canvas does nothing, because the getter already reports Default in
            // that case after logging an error.
            if (null == rectTransform || sortingLayerType == rectTransform.GetSortingLayerType())
            {
                return;
            }

            // The order passed along with the new layer is 0, so changing the layer through this
            // method also passes order 0 instead of the current order.
            rectTransform.gameObject.TouchComponent<SortingLayerComponent>().SetSortingLayer(true, sortingLayerType, 0);
        }

        public static void SetOrderInLayer(this RectTransform rectTransform, int orderInLayer)
        {
            if (null == rectTransform || orderInLayer == rectTransform.GetOrderInLayer())
            {
                return;
            }

            // Keeps the current sorting layer and changes only the order; it returns early when
            // the order already matches.
            rectTransform.gameObject.TouchComponent<SortingLayerComponent>().SetSortingLayer(true, rectTransform.GetSortingLayerType(), orderInLayer);
        }

        public static void TopOfModelOnUI(this RectTransform rectTransform)
        {
            if (null == rectTransform)
            {
                return;
            }

            // Unlike the two setters above, there is no early-return comparison: the current layer
            // is always re-applied with order 2.
            rectTransform.gameObject.TouchComponent<SortingLayerComponent>().SetSortingLayer(true, rectTransform.GetSortingLayerType(), 2);
        }

        public static void FullScreenAsParent(this RectTransform rectTransform)
        {
            if (null == rectTransform)
            {
                return;
            }

            // Each edge call sets that axis's anchors to the edge and its size and position to
            // zero; switching the anchors to (0,0)-(1,1) afterwards keeps those zero values, so
            // the rect ends up filling its parent. Reversing the order would leave it collapsed
            // against the left and top edges.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
        }

        public static void SetHight(this RectTransform self, float hight, float topPadding = 0f, float bottomPadding = 0f)
        {
            // Only the height changes; the paddings are added on. Example: hight 100, topPadding
            // 10, bottomPadding 5 gives a height of 115.
            self.sizeDelta = new Vector2(self.sizeDelta.x, hight + topPadding + bottomPadding);
        }

        /// <summary>
        /// 排序垂直子节点的位置
        /// </summary>
        public static void SortChildrenPositionVertically(this RectTransform parentRectTransform, bool fromTopToBottom = true, float verticalExtraDistance = 0, float horizontalAbsDistance = 0, float topPadding = 0, float bottomPadding = 0, bool isCheckActive = true)
        {
            // Stacks the direct children in sibling order, changing only anchoredPosition, not
            // anchors or pivots, and then sets the parent's height to the padded total. With
            // isCheckActive, children whose own activeSelf is false are skipped and add no height.
            int childCount = parentRectTransform.transform.childCount;

            float preHight = 0;
            RectTransform preChildRectTransform = null;
            float viewHight = topPadding + bottomPadding;
            for (int i = 0; i < childCount; i++)
            {
                Transform curChild = parentRectTransform.GetChild(i);
                if (null == curChild)
                {
                    continue;
                }
                if (isCheckActive && !curChild.gameObject.activeSelf)
                {
                    continue;
                }
                ScrollRect scrollRect = curChild.GetComponent<ScrollRect>();
                RectTransform curChildRectTransform = curChild.GetComponent<RectTransform>();
                Text text = curChild.GetComponent<Text>();
                // Height source, in priority order: a ScrollRect's content height, then a Text's
                // preferredHeight when it is not zero, then the rect's own height.
                float curChildHeight = null != scrollRect ? scrollRect.content.rect.height : null != text && 0 != text.preferredHeight ? text.preferredHeight : curChildRectTransform.rect.height;

                if (null == preChildRectTransform)
                {
                    // The first placed child sits at topPadding from the origin, moving down
                    // (negative y) when fromTopToBottom is true and up otherwise.
                    curChildRectTransform.anchoredPosition = new Vector2(horizontalAbsDistance, (fromTopToBottom ? -1 : 1) * topPadding);
                    viewHight += curChildHeight;
                }
                else
                {
                    // Each later child is placed relative to the previous one, so
                    // horizontalAbsDistance adds up: the nth placed child is indented n times. The
                    // y step is the previous child's height plus the gap. Example: topPadding 10,
                    // heights 40 and 30, gap 4, top to bottom: first y = -10, second y = -10 - 44
                    // = -54.
                    float x = preChildRectTransform.anchoredPosition.x + horizontalAbsDistance;
                    float y = preChildRectTransform.anchoredPosition.y + (fromTopToBottom ? -1 : 1) * (preHight + verticalExtraDistance);
                    curChildRectTransform.anchoredPosition = new Vector3(x, y, 0);
                    viewHight += curChildHeight + verticalExtraDistance;
                }

                preHight = curChildHeight;
                preChildRectTransform = curChildRectTransform;
            }

            // The total is paddings plus every measured height plus one gap between each pair of
            // children; for the example above 15 + 40 + 30 + 4 = 89 when bottomPadding is 5.
            parentRectTransform.sizeDelta = new Vector2(parentRectTransform.sizeDelta.x, viewHight);
        }

        /// <summary>
        /// 排序垂直子节点的位置
        /// </summary>
        public static void SortChildrenListPositionVertically(bool fromTopToBottom = true,List<Transform> childlist = null, float verticalExtraDistance = 0, float horizontalAbsDistance = 0, float topPadding = 0, float bottomPadding = 0)
        {
            // Works on a caller-supplied list, which must not be null, walking it from the last
            // item to the first. Inactive items are always skipped, and the parent's size is not
            // changed.
            int childCount = childlist.Count;

            float preHight = 0;
            RectTransform preChildRectTransform = null;
            float viewHight = topPadding + bottomPadding;
            for (int i = childCount - 1; i >= 0; i--)
            {           
                Transform curChild = childlist[i];
                if (null == curChild)
                {
                    continue;
                }

                if (!curChild.gameObject.activeSelf)
                {
                    continue;
                }
                ScrollRect scrollRect = curChild.GetComponent<ScrollRect>();
                RectTransform curChildRectTransform = curChild.GetComponent<RectTransform>();
                Text text = curChild.GetComponent<Text>();
                float curChildHeight = null != scrollRect ? scrollRect.content.rect.height : null != text && 0 != text.preferredHeight ? text.preferredHeight : curChildRectTransform.rect.height;
                // The first placed item is shifted from its current position instead of being
                // reset to an absolute one, so calling this repeatedly keeps adding topPadding and
                // horizontalAbsDistance to it.
                Vector2 curpos = curChildRectTransform.anchoredPosition;
                if (null == preChildRectTransform)
                {
                    curChildRectTransform.anchoredPosition = new Vector2(curpos.x + horizontalAbsDistance, curpos.y + (fromTopToBottom ? -1 : 1) * topPadding);
                    viewHight += curChildHeight;
                }
                else
                {
                    float x = preChildRectTransform.anchoredPosition.x + horizontalAbsDistance;
                    float y = preChildRectTransform.anchoredPosition.y + (fromTopToBottom ? -1 : 1) * (preHight + verticalExtraDistance);
                    curChildRectTransform.anchoredPosition = new Vector3(x, y, 0);
                    viewHight += curChildHeight + verticalExtraDistance;
                }

                preHight = curChildHeight;
                preChildRectTransform = curChildRectTransform;
            }
        }

        /// <summary>
        /// 排序水平子节点的位置
        /// </summary>
        public static void SortChildrenPositionHorizontally(this RectTransform parentRectTransform, bool fromLeftToRight = true, float horizontalExtraDistance = 0, float verticalAbsDistance = 0)
        {
            // Horizontal version of the column layout: the variables named for height hold widths,
            // children start at zero, x advances by the previous width plus the gap, and
            // verticalAbsDistance adds up on y.
            int childCount = parentRectTransform.transform.childCount;

            float preHight = 0;
            RectTransform preChildRectTransform = null;
            float viewHight = 0;
            for (int i = 0; i < childCount; i++)
            {
                Transform curChild = parentRectTransform.GetChild(i);
                if (null == curChild)
                {
                    continue;
                }
                if (!curChild.gameObject.activeSelf)
                {
                    continue;
                }
                ScrollRect scrollRect = curChild.GetComponent<ScrollRect>();
                RectTransform curChildRectTransform = curChild.GetComponent<RectTransform>();
                Text text = curChild.GetComponent<Text>();
                // Width source, in priority order: a ScrollRect's content width, then a Text's
                // preferredWidth when it is not zero, then the rect's width.
                float curChildHeight = null != scrollRect ? scrollRect.content.rect.width : null != text && 0 != text.preferredWidth ? text.preferredWidth : curChildRectTransform.rect.width;

                if (null == preChildRectTransform)
                {
                    curChildRectTransform.anchoredPosition = Vector3.zero;
                    viewHight += curChildHeight;
                }
                else
                {
                    // Example, left to right with gap 10 and widths 50 and 60: first x = 0, second
                    // x = 0 + (50 + 10) = 60.
                    float x = preChildRectTransform.anchoredPosition.x + (fromLeftToRight ? 1 : -1) * (preHight + horizontalExtraDistance);
                    float y = preChildRectTransform.anchoredPosition.y + verticalAbsDistance;
                    curChildRectTransform.anchoredPosition = new Vector3(x, y, 0);
                    viewHight += curChildHeight + horizontalExtraDistance;
                }

                preHight = curChildHeight;
                preChildRectTransform = curChildRectTransform;
            }

            // The parent's width becomes the sum of widths plus one gap between each pair; for the
            // example above 50 + 10 + 60 = 120. There is no padding term here.
            parentRectTransform.sizeDelta = new Vector2(viewHight, parentRectTransform.sizeDelta.y);
        }

        public static void MakeGrey(this RectTransform rectTransform, bool isGrey, float time = 0)
        {
            if (null == rectTransform)
            {
                return;
            }
            // The true argument includes inactive objects, and the list includes the root itself.
            Transform[] allChildren = rectTransform.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in allChildren)
            {
                // An Image takes priority: a Text on an object that also has an Image is left
                // unchanged.
                Image image = t.GetComponent<Image>();
                if (null != image)
                {
                    ImageHelper.MakeGrey(image, isGrey, time);
                    continue;
                }

                Text text = t.GetComponent<Text>();
                if (null != text)
                {
                    TextUtils.MakeGrey(text, isGrey);
                    continue;
                }
            }
        }

        public static void MakeAlpha(this RectTransform rectTransform, bool isAlpha, float alpha = 0.7f)
        {
            if (null == rectTransform)
            {
                return;
            }
            // Same walk as MakeGrey, over the root and inactive descendants, where an Image again
            // takes priority over a Text on the same object.
            Transform[] allChildren = rectTransform.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in allChildren)
            {
                Image image = t.GetComponent<Image>();
                if (null != image)
                {
                    ImageHelper.MakeAlpha(image, isAlpha, alpha);
                    continue;
                }

                Text text = t.GetComponent<Text>();
                if (null != text)
                {
                    TextUtils.MakeAlpha(text, isAlpha, alpha);
                    continue;
                }
            }
        }

        /// <summary>
        /// Scales a bar's length in proportion: length = maxLength / max * pre. Example: pre 30,
        /// max 120, maxLength 200 gives 50. A max of zero gives a non-finite size in float
        /// arithmetic.
        /// </summary>
        public static void SetProgress(this RectTransform rectTransform, float pre, float max, float maxLength, bool isHorizontal = true)
        {
            if (null == rectTransform)
            {
                return;
            }

            if (isHorizontal)
            {
                rectTransform.sizeDelta = new Vector2(maxLength / max * pre, rectTransform.sizeDelta.y);
                return;
            }

            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, maxLength / max * pre);
        }

        public static void HalfBlack(this RectTransform rectTransform, bool isBlack, float power = 0.3f)
        {
            if (null == rectTransform)
            {
                return;
            }
            // Every Image under the node, inactive ones included, goes through
            // ImageHelper.HalfBlack with the same power.
            Image[] imges = rectTransform.GetComponentsInChildren<Image>(true);
            foreach (Image image in imges)
            {
                ImageHelper.HalfBlack(image, isBlack, power);
            }
        }

        public static void MakeColorTranslucent(this RectTransform rectTransform, bool isChange)
        {

            Image[] imges = rectTransform.GetComponentsInChildren<Image>(true);
            foreach (Image image in imges)
            {
                // The colour is overwritten outright, so any earlier tint on these Images is
                // replaced by half-transparent white or by plain white.
                image.color = isChange ? new Color(1f, 1f, 1f, 0.5f) : Color.white;
            }
        }

        public static void MakeColor(this RectTransform rectTransform, float time = 0, bool isYaHei = false)
        {
            Image[] images = rectTransform.GetComponentsInChildren<Image>(true);
            foreach (Image image in images)
            {
                // Each Image is handed to TweenBase.DoColor with white and a second colour (gray
                // when isYaHei is set, else white) plus the time.
                TweenBase.DoColor(image, Color.white, isYaHei ? Color.gray : Color.white, time);
            }
        }

        public static void ChangeCanvas(this RectTransform rectTransform, SortingLayerType sortingLayerType)
        {
            // The target canvas is chosen by sorting layer through UIModel; when it is missing an
            // error is logged and the parent stays unchanged.
            Canvas canvas = Singleton<UIModel>.Instance.GetCanvas(sortingLayerType);
            if (null == canvas)
            {
                LogManager.LogError("找不到Canvas", sortingLayerType);
                return;
            }

            rectTransform.SetParentSilent(canvas.transform);
        }

        public static void SetAnchor(this RectTransform rectTransform, HorizontalAnchorType horizontalAnchorType, VerticalAnchorType verticalAnchorType)
        {
            // Starts from the current values so that each switch changes only its own axis.
            Vector2 anchorMin = rectTransform.anchorMin;
            Vector2 anchorMax = rectTransform.anchorMax;
            Vector2 pivot = rectTransform.pivot;
            switch (horizontalAnchorType)
            {
                case HorizontalAnchorType.Left:
                    anchorMin.x = 0;
                    anchorMax.x = 0;
                    pivot.x = 0;
                    break;
                case HorizontalAnchorType.Center:
                    anchorMin.x = 0.5f;
                    anchorMax.x = 0.5f;
                    pivot.x = 0.5f;
                    break;
                case HorizontalAnchorType.Right:
                    anchorMin.x = 1;
                    anchorMax.x = 1;
                    pivot.x = 1;
                    break;
                // Stretch spans the parent on that axis (anchors 0 to 1) with a centred pivot.
                case HorizontalAnchorType.Stretch:
                    anchorMin.x = 0f;
                    anchorMax.x = 1;
                    pivot.x = 0.5f;
                    break;
            }

            switch (verticalAnchorType)
            {
                case VerticalAnchorType.Top:
                    anchorMin.y = 1;
                    anchorMax.y = 1;
                    pivot.y = 1;
                    break;
                case VerticalAnchorType.Middle:
                    anchorMin.y = 0.5f;
                    anchorMax.y = 0.5f;
                    pivot.y = 0.5f;
                    break;
                case VerticalAnchorType.Bottom:
                    anchorMin.y = 0f;
                    anchorMax.y = 0f;
                    pivot.y = 0f;
                    break;
                case VerticalAnchorType.Stretch:
                    anchorMin.y = 0f;
                    anchorMax.y = 1;
                    pivot.y = 0.5f;
                    break;
            }

            // Position and size values are kept as they are, so the element can move or resize on
            // screen once its anchors and pivot change.
            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;
            rectTransform.pivot = pivot;
        }

        /// <summary>
        /// A null rect or camera leaves everything untouched; a missing target, a missing parent or
        /// a failed projection hides the element instead.
        /// </summary>
        public static void Follow(this RectTransform rectTransform, RectTransform parentRectTransform, Camera camera, Transform followedTransform, Vector2 ignoreOffset)
        {
            if (null == rectTransform || null == camera)
            {
                return;
            }

            if (null == followedTransform || null == parentRectTransform)
            {
                rectTransform.gameObject.SetActiveSilent(false);
                return;
            }

            Vector3 scencePosition = followedTransform.position;
            // Lifts the followed point by the configured head offset times the screen scale before
            // projecting it.
            scencePosition.y += ManagerMediator.ConfigManager.ClientGameConfig.ModelHeadHeightOffset * ManagerMediator.ScreenDevice.ScreenScale;
            Vector2 uiPosition;
            if (!PositionHelper.WorldToUIPosition(camera, scencePosition, parentRectTransform, out uiPosition))
            {
                rectTransform.gameObject.SetActiveSilent(false);
                return;
            }

            rectTransform.gameObject.SetActiveSilent(true);

            // Moves only when the change on either axis exceeds ignoreOffset, which suppresses
            // tiny updates. Example: ignoreOffset (2, 2), current (100, 50): a new point (101,
            // 50.5) is ignored, but (103, 50) moves the element.
            if (Mathf.Abs(uiPosition.x - rectTransform.anchoredPosition3D.x) > ignoreOffset.x ||
                Mathf.Abs(uiPosition.y - rectTransform.anchoredPosition3D.y) > ignoreOffset.y)
            {
                rectTransform.anchoredPosition = uiPosition;
            }
        }

        /// <summary>
        /// 设置source在canvas内部，并尽可能跟随target
        /// </summary>
        public static void AutoAlignInsideOfCanvas(this RectTransform source, RectTransform target, Canvas canvas)
        {
            // Puts source on the side of target that faces the canvas middle, then clamps it
            // inside the canvas. The order matters: clamping first would be undone by the
            // alignment.
            if (null == target || null == source || null == canvas)
            {
                return;
            }

            // The target's centre in the canvas's local space, measured from the canvas pivot, so
            // negative x means left of the pivot and negative y means below it.
            Vector2 centre = canvas.GetComponent<RectTransform>().GetCentrePointInRectangle(target, canvas.worldCamera);

            HorizontalAnchorType sourceHorizontalAnchorType;
            VerticalAnchorType sourceVerticalAnchorType;
            HorizontalAnchorType targetHorizontalAnchorType;
            VerticalAnchorType targetVerticalAnchorType;
            // A target left of the pivot gets the source's left edge on its right edge, placing
            // the source to its right; otherwise the source goes to its left.
            if (centre.x < 0)
            {
                sourceHorizontalAnchorType = HorizontalAnchorType.Left;
                targetHorizontalAnchorType = HorizontalAnchorType.Right;
            }
            else
            {
                sourceHorizontalAnchorType = HorizontalAnchorType.Right;
                targetHorizontalAnchorType = HorizontalAnchorType.Left;
            }
            // A target at or below the pivot gets the source's bottom edge on its top edge,
            // placing the source above it; otherwise below. Zero counts as below.
            if (centre.y <= 0)
            {
                sourceVerticalAnchorType = VerticalAnchorType.Bottom;
                targetVerticalAnchorType = VerticalAnchorType.Top;
            }
            else
            {
                sourceVerticalAnchorType = VerticalAnchorType.Top;
                targetVerticalAnchorType = VerticalAnchorType.Bottom;
            }

            source.AnchorTo(sourceHorizontalAnchorType, sourceVerticalAnchorType, target, targetHorizontalAnchorType, targetVerticalAnchorType, canvas);
            source.MoveInsideToArea(canvas);
        }

        /// <summary>
        /// 设置source与target的自定义对齐
        /// </summary>
        public static void AnchorTo(this RectTransform source, HorizontalAnchorType sourceHorizontalAnchorType, VerticalAnchorType sourceVerticalAnchorType,
            RectTransform target, HorizontalAnchorType targetHorizontalAnchorType, VerticalAnchorType targetVerticalAnchorType, Canvas canvas)
        {
            // canvas must not be null and source must have a parent, because both are dereferenced
            // without checks.
            if (null == target || null == source)
            {
                return;
            }

            // The target's centre is taken in the source's parent space so that it can be assigned
            // directly to source.anchoredPosition.
            Vector2 targetCenter = source.parent.GetComponent<RectTransform>().GetCentrePointInRectangle(target, canvas.worldCamera);
            Vector2 sourceOffset = GetRectOffset(source.rect, sourceHorizontalAnchorType, sourceVerticalAnchorType);
            Vector2 targetOffset = GetRectOffset(target.rect, targetHorizontalAnchorType, targetVerticalAnchorType);

            // Subtracting the target offset moves from the target's centre to its chosen edge;
            // adding the source offset moves from the source's edge to its centre. Example: both
            // 100 wide, target centre x 0, target Right and source Left: 0 - (-50) + 50 = 100, so
            // the source's left edge meets x = 50. This places the source's pivot, so it matches
            // the centre only for a centred pivot.
            source.anchoredPosition = (targetCenter - targetOffset) + sourceOffset;
        }

        public static void MoveInsideToArea(this RectTransform source, Canvas canvas)
        {
            if (null == source || null == canvas)
            {
                return;
            }
            RectTransform canvasRectTransform = canvas.GetComponent<RectTransform>();
            // The source centre is measured in canvas space, where the canvas spans plus and minus
            // half its rect size around its pivot.
            Vector2 centre = canvasRectTransform.GetCentrePointInRectangle(source, canvas.worldCamera);
            Rect rect = canvasRectTransform.rect;
            Vector2 destinationOffset = Vector2.zero;
            #region
            // When the source is too wide to fit, the left-edge branch wins because the else-if is
            // never checked.
            if (centre.x - source.rect.width * 0.5f < -rect.width * 0.5f)
            {
                // Shift needed to bring the left edge back to the canvas edge. Example: canvas 800
                // wide, source 200 wide, centre x -350: left edge -450 < -400, so the shift is 100
                // + 350 - 400 = 50 and the new centre is -300.
                destinationOffset.x += source.rect.width * 0.5f - centre.x - rect.width * 0.5f;
            }
            else if (centre.x + source.rect.width * 0.5f > rect.width * 0.5f)
            {
                destinationOffset.x -= centre.x + source.rect.width * 0.5f - rect.width * 0.5f;
            }

            // Same rule on y: the bottom is checked first, and the top only when the bottom fits.
            if (centre.y - source.rect.height * 0.5f < -rect.height * 0.5f)
            {
                destinationOffset.y += source.rect.height * 0.5f - centre.y - rect.height * 0.5f;
            }
            else if (centre.y + source.rect.height * 0.5f > rect.height * 0.5f)
            {
                destinationOffset.y -= centre.y + source.rect.height * 0.5f - rect.height * 0.5f;
            }
            #endregion
            // The shift is added to anchoredPosition, so it lands in the source's parent space and
            // matches canvas units only when that parent is not scaled relative to the canvas.
            source.anchoredPosition = source.anchoredPosition + destinationOffset;
        }

        /// <summary>
        /// Returns the vector from the named edge point to the rect's centre: Left gives +half
        /// width, Right -half width, Top -half height, Bottom +half height. Center, Middle and
        /// Stretch give zero.
        /// </summary>
        public static Vector2 GetRectOffset(Rect rect, HorizontalAnchorType horizontalAnchorType, VerticalAnchorType verticalAnchorType)
        {
            Vector2 point = Vector2.zero;
            switch (horizontalAnchorType)
            {
                case HorizontalAnchorType.Left:
                    point.x = rect.size.x * 0.5f;
                    break;
                case HorizontalAnchorType.Right:
                    point.x = -rect.size.x * 0.5f;
                    break;
                case HorizontalAnchorType.Stretch:
                    break;
            }
            switch (verticalAnchorType)
            {
                case VerticalAnchorType.Top:
                    point.y = -rect.size.y * 0.5f;
                    break;
                case VerticalAnchorType.Bottom:
                    point.y = rect.size.y * 0.5f;
                    break;
                case VerticalAnchorType.Stretch:
                    break;
            }
            return point;
        }

        /// <summary>
        /// 改变宽度
        /// </summary>
        public static void SetRectTransformWight(this RectTransform source, float wight, float overWight = 0)
        {
            // Width is the sum of the two values; the height stays the same.
            source.sizeDelta = new Vector2(wight + overWight, source.sizeDelta.y);
        }

        /// <summary>
        /// 撑满父窗口
        /// </summary>
        public static void FormatToFull(this RectTransform child, RectTransform parent)
        {
            // Copies the parent's sizeDelta, which equals its real size only when the parent's
            // anchors coincide.
            child.sizeDelta = parent.sizeDelta;
            // The child's pivot in the parent's local space; subtracting it moves the child's
            // pivot onto the parent's pivot.
            Vector2 centre = parent.GetPointInRectangle(child.transform.position, Singleton<UIModel>.Instance.UI2DCamera);
            child.anchoredPosition -= centre;
        }

        /// <summary>
        /// 设置 item遮罩
        /// </summary>
        public static void SetElementMask(GameObject item, bool iscut)
        {
            // A false flag only returns early: it does not clear settings made by an earlier call.
            if (!iscut)
            {
                return;
            }

            // Both the Canvas and the Mask are looked up on the item or its ancestors; a missing
            // one is logged and nothing changes.
            Canvas canvas = TransformHelper.GetComponentInSelfAndParent<Canvas>(item.transform, true);
            Mask mask = TransformHelper.GetComponentInSelfAndParent<Mask>(item.transform, true);
            if (null == canvas || null == mask)
            {
                if (null == canvas)
                {
                    LogManager.LogError("Is not a ui because don't has a parent with canvas ", item.name);
                }
                if (null == mask)
                {
                    LogManager.LogError("Is not a ui because don't has a parent with mask ", item.name);
                }
                return;
            }

            Vector2 localPoint;
            // Only the bool result is used here: a false result stops before any material is
            // touched.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mask.transform.position, canvas.GetComponent<Camera>(), out localPoint))
            {
                return;
            }

            RectTransform rt = mask.transform as RectTransform;
            if (rt == null)
            {
                return;
            }

            float LeftBottomLeftX, LeftBottomLeftY, RightTopRightX, RightTopRightY;
            Vector3[] fourCornersArray = new Vector3[4];
            // Unity fills the corners as bottom-left, top-left, top-right, bottom-right, so
            // indices 0 and 2 give the mask's minimum and maximum world x and y.
            rt.GetWorldCorners(fourCornersArray);
            LeftBottomLeftX = fourCornersArray[0].x;
            LeftBottomLeftY = fourCornersArray[0].y;
            RightTopRightX = fourCornersArray[2].x;
            RightTopRightY = fourCornersArray[2].y;

            // Without the includeInactive argument only active particle systems are found. Objects
            // that carry a RuleOutHelper component, or that have no Renderer, are skipped.
            ParticleSystem[] particles = item.transform.GetComponentsInChildren<ParticleSystem>();
            foreach (var skillParticle in particles)
            {
                if (null != skillParticle.GetComponent<RuleOutHelper>())
                {
                    continue;
                }
                var renderer = skillParticle.GetComponent<Renderer>();
                if (null == renderer)
                {
                    continue;
                }

                // Renderer.material gives a per-renderer material instance, so the clip values
                // apply only to this renderer. The keyword is enabled and the four world-space
                // bounds are written as floats.
                Material mat = renderer.material;
                mat.EnableKeyword("CUT_BOOL");
                mat.SetFloat("_MinX", LeftBottomLeftX);
                mat.SetFloat("_MinY", LeftBottomLeftY);
                mat.SetFloat("_MaxX", RightTopRightX);
                mat.SetFloat("_MaxY", RightTopRightY);
            }
        }

        /// <summary>
        /// 获取ScreenPoint对应的点差值
        /// </summary>
        public static Vector2 ScreenPointToLocalPointInRectangle(this Vector2 position, RectTransform rectTransform, Vector2 offset, bool isInside = false, Vector2 size = default(Vector2), Vector4 edgeDistance = default(Vector4))
        {
            Vector2 point;
            // Maps the screen point into the rect's local space with the UI2DCamera, measured from
            // the rect's pivot, and then adds the caller's offset.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, position, Singleton<UIModel>.Instance.UI2DCamera, out point);
            point += offset;

            // Clamping keeps a box of the given size inside the rect; edgeDistance holds the
            // margins as x = left, y = bottom, z = right, w = top.
            if (isInside)
            {
                Vector2 halfRectSize = rectTransform.sizeDelta;
                float halfWidth = halfRectSize.x * 0.5f;
                float halfHeight = halfRectSize.y * 0.5f;
                float halfDestinationWidth = size.x * 0.5f;
                float halfDestinationHeight = size.y * 0.5f;

                // Example: rect 800 x 600, size 200 x 100, no margins: x is clamped to -300..300
                // and y to -250..250.
                point.x = Mathf.Clamp(point.x, -halfWidth + halfDestinationWidth + edgeDistance.x, halfWidth - halfDestinationWidth - edgeDistance.z);
                point.y = Mathf.Clamp(point.y, -halfHeight + halfDestinationHeight + edgeDistance.y, halfHeight - halfDestinationHeight - edgeDistance.w);
            }

            return point;
        }

        /// <summary>
        /// 子矩形是否在根矩形范围内
        /// </summary>
        /// <param name="sorce">子矩形</param>
        /// <param name="target">根矩形</param>
        /// <returns>范围True，不再范围False</returns>
        public static bool IsInRectangle(this RectTransform sorce, RectTransform target, bool isAll = false)
        {
            // The source's centre in the target's local space, where the target spans plus and
            // minus half its sizeDelta around its pivot.
            Vector2 childternalCentrePoint = target.GetCentrePointInRectangle(sorce, Singleton<UIModel>.Instance.UI2DCamera);

            float targetHalfWidth = target.sizeDelta.x * 0.5f;
            float targetHalfHeight = target.sizeDelta.y * 0.5f;
            float sourceHalfWidth = sorce.sizeDelta.x * 0.5f;
            float sourceHalfHeight = sorce.sizeDelta.y * 0.5f;

            // With isAll the allowed range shrinks by the source's half size, so the whole source
            // must fit; otherwise only its centre is tested. Example: target 400 wide, source 100
            // wide, isAll: x must be in -150..150.
            float leftEdge = isAll ? -targetHalfWidth + sourceHalfWidth : -targetHalfWidth;
            float rightEdge = isAll ? targetHalfWidth - sourceHalfWidth : targetHalfWidth;
            float bottomEdge = isAll ? -targetHalfHeight + sourceHalfHeight : -targetHalfHeight;
            float topEdge = isAll ? targetHalfHeight - sourceHalfHeight : targetHalfHeight;

            // The right bound is exclusive while the left, bottom and top bounds are inclusive, so
            // a centre exactly on the right edge counts as outside.
            if (childternalCentrePoint.x >= leftEdge
                && childternalCentrePoint.x < rightEdge
                && childternalCentrePoint.y >= bottomEdge
                && childternalCentrePoint.y <= topEdge)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 屏幕点是否在矩形范围内
        /// </summary>
        /// <param name="sorce">矩形</param>
        /// <param name="screenPoint">屏幕点</param>
        /// <returns>范围True，不再范围False</returns>
        public static bool IsInRectangle(this RectTransform sorce, Vector3 screenPoint)
        {
            Vector2 point;
            // The screen point is mapped into the rect's local space with the UI2DCamera; the bool
            // result of that conversion is not checked.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(sorce, screenPoint, Singleton<UIModel>.Instance.UI2DCamera, out point);

            float halfWidth = sorce.sizeDelta.x * 0.5f;
            float halfHeight = sorce.sizeDelta.y * 0.5f;
            float leftEdge = -halfWidth;
            float rightEdge = halfWidth;
            float bottomEdge = -halfHeight;
            float topEdge = halfHeight;

            // Same half-open test as the other overload: a point exactly on the right edge is
            // outside, while one exactly on the top edge is inside.
            if (point.x >= leftEdge
                && point.x < rightEdge
                && point.y >= bottomEdge
                && point.y <= topEdge)
                return true;
            else
                return false;
        }
    }
}

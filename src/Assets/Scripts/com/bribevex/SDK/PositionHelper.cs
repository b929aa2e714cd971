/*
 * Converts a world position to screen pixels or to a point inside a RectTransform, using the
 * camera's viewport coordinates, and flips screen y to a top-left origin. Both conversions return
 * false with a zero output when the point is behind the camera.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
	public static class PositionHelper
	{
		/// <summary>
		/// 物体世界坐标转屏幕坐标
		/// </summary>
		/// <param name="camera">相机</param>
		/// <param name="worldPosition">物体世界坐标</param>
		/// <param name="screenPosition">对应的屏幕坐标</param>
		/// <returns>是否能转换成功</returns>
		public static bool WorldToScreenPoint(this Camera camera, Vector3 worldPosition, out Vector2 screenPosition)
		{
			screenPosition = Vector2.zero;
			var viewportPoint = camera.WorldToViewportPoint(worldPosition);
			// A negative viewport z means the point is behind the camera, so the output stays
			// zero.
			if (viewportPoint.z < 0.0f)
			{
				return false;
			}
			LogManager.LogWarning("viewportPoint", viewportPoint);
			// Viewport values from 0 to 1 are scaled by screen size, e.g. x 0.5 on a 1920-wide
			// screen gives 960.
			screenPosition.x = Screen.width * viewportPoint.x;
			screenPosition.y = Screen.height * viewportPoint.y;
			LogManager.LogWarning("screenPosition", screenPosition);
			return true;
		}

		/// <summary>
		/// 物体世界坐标转UI坐标
		/// </summary>
		/// <param name="camera">相机</param>
		/// <param name="worldPosition">物体世界坐标</param>
		/// <param name="parentRectTransform">转换后所在区域</param>
		/// <param name="canvasPosition">对应的屏幕坐标</param>
		/// <returns>是否能转换成功</returns>
		public static bool WorldToUIPosition(this Camera camera, Vector3 worldPosition, RectTransform parentRectTransform, out Vector2 canvasPosition)
		{
			canvasPosition = Vector2.zero;
			var viewportPoint = camera.WorldToViewportPoint(worldPosition);
			if (viewportPoint.z < 0.0f)
			{
				return false;
			}
			var canvasWidth = parentRectTransform.sizeDelta.x;
			var canvasHeight = parentRectTransform.sizeDelta.y;

			// The result is measured from the rect's bottom-left in sizeDelta units, with no pivot
			// offset, e.g. viewport (0.25, 0.5) with sizeDelta 800×600 gives (200, 300).
			canvasPosition = new Vector2(viewportPoint.x * canvasWidth, viewportPoint.y * canvasHeight);
			return true;
		}

		/// <summary>
		/// unity坐标是屏幕左下角为（0，0） 修改为 屏幕左上角为（0，0）的屏幕坐标
		/// </summary>
		public static Vector2 ScreenToGUIPosition(Vector2 screenPosition)
		{
			// On a 1080-high screen, y 100 becomes 980.
			return new Vector2(screenPosition.x, Screen.height - screenPosition.y);
		}
	}
}

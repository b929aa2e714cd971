/*
 * Extension methods that change how a UI Image looks: a blurred screenshot backdrop, grey
 * materials with an optional timed fade, a darkened tint and a lowered alpha. SetBlurScreenShot
 * makes the image transparent, then, if the client config allows blur, queues a delayed task in
 * the "SetBlurScreenShot" group. That task waits until scene preload is complete and no
 * scene-loading UI is active, then captures the screen with blur and shows the result as the
 * image's sprite. MakeGrey keeps two static material loaders that every call shares, and picks one
 * by whether the fade time is near zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;

namespace com.bribevex.SDK
{
	public static class ImageHelper
	{
		public static void SetBlurScreenShot(this Image image, RectTransform hiden)
		{
			// The image stays invisible until the capture finishes, and stays invisible for good
			// when blur is turned off in config.
			image.color = Global.ColorTransparencyWhite;
			if (!ManagerMediator.ConfigManager.ClientConfig.ShowScreenBlur)
			{
				return;
			}
			// Stopping the group first drops any capture still pending from an earlier call, so
			// only the latest request runs.
			ManagerMediator.TaskQueueManager.StopGroup("SetBlurScreenShot");
			ManagerMediator.TaskQueueManager.DelayAction(delegate
			{
				// The hiden object is switched off so it is left out of the capture, and it is
				// switched back on in the callback.
				GameObjectHelper.SetActiveSilent(hiden.gameObject, false);
				GameObjectHelper.TouchComponent<ScreenMonoBehaviourHelper>(ContextEntranceUtils.EntranceRoot.gameObject).CalcScreenShotWithBlur(delegate(Texture2D texture2D)
				{
					GameObjectHelper.SetActiveSilent(hiden.gameObject, true);
					Sprite sprite = texture2D.ToSprite();
					if (null != sprite)
					{
						image.rectTransform.SetAnchor(RectTransformHelper.HorizontalAnchorType.Center, RectTransformHelper.VerticalAnchorType.Middle);
						// Centered anchors and a size of the current resolution times the UI scale
						// make the sprite span the screen.
						image.rectTransform.sizeDelta = ManagerMediator.ScreenDevice.CurrentResolution * ManagerMediator.ScreenDevice.UIScreenScale;
						sprite.name = "BlurScreenShot";
						image.sprite = sprite;
					}
					// White is set even when no sprite was made, so the image becomes visible
					// either way.
					image.color = Color.white;
				});
			}, () => Singleton<SceneModel>.Instance.IsPreloadComplete && null == Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.SceneLoading), "SetBlurScreenShot");
		}

		/// <summary>
		/// The first loader serves timed greying (|time| &gt;= 0.01) and the second serves instant
		/// greying.
		/// </summary>
		private static RMaterialLoader _uiGreyMaterialLoader = null;
		private static RMaterialLoader _uiGreyMaterial1Loader = null;
		public static void MakeGrey(this Image image, bool isGrey, float time = 0.0f)
		{
			if (null == image)
			{
				return;
			}
			if (isGrey == false)
			{
				image.material = null;
				if (image.GetComponent<UIGrayTimeHelper>() != null)
				{
					image.gameObject.RemoveComponent<UIGrayTimeHelper>();
				}
			}
			else
			{
				// For example, time 0.5 uses the first material and time 0.005 uses the second. If
				// that loader is missing or not complete, a new load starts and its callback
				// assigns the material later.
				if (Math.Abs(time) >= 0.01f && _uiGreyMaterialLoader != null && _uiGreyMaterialLoader.IsCompleted)
					image.material = _uiGreyMaterialLoader.Asset;
				else if (Math.Abs(time) < 0.01f && _uiGreyMaterial1Loader != null && _uiGreyMaterial1Loader.IsCompleted)
					image.material = _uiGreyMaterial1Loader.Asset;
				else
				{
					if (Math.Abs(time) < 0.01f)
						_uiGreyMaterial1Loader = RSimpleResourceLoader<RMaterialLoader, Material>.Load(PathUtils.UIGrey1MaterialResourcePath, (isOK, material) => image.material = material, false);
					else
						_uiGreyMaterialLoader = RSimpleResourceLoader<RMaterialLoader, Material>.Load(PathUtils.UIGreyMaterialResourcePath, (isOK, material) => image.material = material, false);
				}
				UIGrayTimeHelper helper = image.GetComponent<UIGrayTimeHelper>();
				if (helper == null)
				{
					helper = image.gameObject.AddComponent<UIGrayTimeHelper>();
				}
				// Only a timed call starts the helper's fade from 1 to 0 over time seconds. An
				// instant call adds the helper but does not run it.
				if (Math.Abs(time) >= 0.01f)
				{
					helper.Do(isGrey ? 1.0f : 0.0f, isGrey ? 0.0f : 1.0f, time);
				}
			}
		}

		public static void HalfBlack(this Image image, bool isBlack = true, float power = 0.3f)
		{
			if (null == image)
			{
				return;
			}
			if (isBlack)
			{
				// Power 0.3 gives RGB 0.7 with full opacity.
				image.color = new Color(1.0f - power, 1.0f - power, 1.0f - power, 1.0f);
			}
			else
			{
				image.color = Color.white;
			}
		}

		public static void MakeAlpha(this Image image, bool isAlpha = true, float alpha = 0.7f)
		{
			if (null == image)
			{
				return;
			}
			if (isAlpha == true)
			{
				// alpha is the amount taken away: the default 0.7 leaves alpha 0.3, and isAlpha
				// false leaves the color unchanged.
				image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f - alpha);
			}
		}
	}
}

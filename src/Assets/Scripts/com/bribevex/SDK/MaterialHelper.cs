/*
 * Extension methods that read and write a material's "_Color" shader property. A null material
 * makes the setters do nothing, and the getters return white or alpha 0.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
	public static class MaterialHelper
	{
		public const string MainColorParamName = "_Color";

		public static void SetMainColor(this Material material, Color color)
		{
			if (null == material)
			{
				return;
			}
			material.SetColor(MainColorParamName, color);
		}

		public static Color GetMainColor(this Material material)
		{
			if (null == material)
			{
				return Color.white;
			}
			return material.GetColor(MainColorParamName);
		}

		public static void SetMainColorAlpha(this Material material, float alpha)
		{
			if (null == material)
			{
				return;
			}
			// The current color is read first, so only alpha changes and RGB is kept.
			var color = material.GetMainColor();
			color.a = alpha;
			material.SetMainColor(color);
			material.SetColor(MainColorParamName, color);
		}

		public static float GetMainColorAlpha(this Material material)
		{
			if (null == material)
			{
				return 0.0f;
			}
			return material.GetColor(MainColorParamName).a;
		}
	}
}

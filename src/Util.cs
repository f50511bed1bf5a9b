using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Util
{
	/// <summary>
	/// The graphic's colour with its alpha replaced.
	/// </summary>
	public static Color SetAlphaColor(this Graphic graphic, float alpha)
	{
		Color color = graphic.color;
		color.a = alpha;
		return color;
	}

	public static Color SetAlphaColor(this tk2dBaseSprite sprite, float alpha)
	{
		Color color = sprite.color;
		color.a = alpha;
		return color;
	}

	/// <summary>
	/// Shuffles the list in place.
	/// </summary>
	public static void Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}
}

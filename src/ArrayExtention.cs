using System;

/// <summary>
/// 配列の拡張
/// </summary>
public static class ArrayExtention
{
	/// <summary>
	/// 条件に合う最初の要素 (なければ既定値)
	/// </summary>
	public static T Find<T>(this T[] array, Predicate<T> match)
	{
		return Array.Find(array, match);
	}
}

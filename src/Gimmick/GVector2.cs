/*
 * A serializable 2D vector used for gimmick collisions. The explicit conversion from Vector3 keeps
 * x and y and drops z.
 */
using System;

namespace Gimmick
{
	/// <summary>
	/// 当たり判定用の2次元ベクトル
	/// </summary>
	[Serializable]
	public struct GVector2
	{
		public float x;
		public float y;

		public GVector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static explicit operator GVector2(UnityEngine.Vector3 v)
		{
			return new GVector2(v.x, v.y);
		}
	}
}

using System;

namespace Gimmick
{
	/// <summary>
	/// ギミックの当たり判定 (位置、大きさ、上方向)
	/// </summary>
	[Serializable]
	public class GCollision
	{
		public GVector2 point;
		public GVector2 scale;
		public GVector2 up;
	}
}

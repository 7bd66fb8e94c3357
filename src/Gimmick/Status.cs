/*
 * A serializable gimmick state holding its placements and collision boxes, both starting empty
 * rather than null, plus len.
 */
using System;
using System.Collections.Generic;

namespace Gimmick
{
	/// <summary>
	/// マップ上のギミックの状態 (配置と当たり判定)
	/// </summary>
	[Serializable]
	public class Status
	{
		public List<MapPoint> maps = new List<MapPoint>();
		public GCollision[] collision = new GCollision[0];
		public int len;
	}
}

/*
 * A serializable, cloneable record of one gimmick placement: folder and effect ids, map position,
 * and depth ordering type with its offset.
 */
using System;
using GameBattle;

namespace Gimmick
{
	/// <summary>
	/// マップ上のギミックの位置とエフェクト
	/// </summary>
	[Serializable]
	public class MapPoint : CloneObject<MapPoint>
	{
		public int folderId;
		public int effectId;
		public UnityEngine.Vector2 position;
		public OffsetType offsetType;
		public float offset;
	}
}

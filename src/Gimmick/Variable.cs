/*
 * Gimmick setup held as waves, each with a map point. DeepCopy builds the clone a new list from
 * each wave's Clone, and a wave's DeepCopy takes its map's Clone.
 */
using System;
using System.Collections.Generic;
using GameBattle;

namespace Gimmick
{
	/// <summary>
	/// ルールで変わるギミックの設定 (ウェーブごとの配置)
	/// </summary>
	[Serializable]
	public class Variable : CloneObject<Variable>
	{
		[Serializable]
		public class Wave : CloneObject<Wave>
		{
			public MapPoint map = new MapPoint();

			public override void DeepCopy( Wave clone )
			{
				clone.map = map.Clone;
			}
		}

		public List<Wave> waves = new List<Wave>();

		public override void DeepCopy( Variable clone )
		{
			clone.waves = waves.ConvertAll( w => w.Clone );
		}
	}
}

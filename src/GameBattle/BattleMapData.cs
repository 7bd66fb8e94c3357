/*
 * Map asset for a mission, holding per-floor bonus flags, gimmick statuses and enemy prefabs, plus
 * the asset bundle name and path derived from the mission id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameBattle
{
	/// <summary>
	/// ミッションのマップ (フロアごとのボーナスの有無、ギミック、敵) 。アセットバンドルに入っている
	/// </summary>
	public class BattleMapData : ScriptableObject
	{
		[Serializable]
		public class Floor
		{
			public bool isBonus;
			public List<Gimmick.Status> gimmicks = new List<Gimmick.Status>();
			/// <summary>出てくる敵のプレハブ</summary>
			public List<CharacterUnit> enemies = new List<CharacterUnit>();
		}

		public List<Floor> floors = new List<Floor>();

		public static string GetBundleName(int missionId)
		{
			// D7 zero-pads to seven digits, so mission 123 gives "map_0000123" and GetBundlePath
			// gives "map/map_0000123".
			return "map_" + missionId.ToString("D7");
		}

		public static string GetBundlePath(int missionId)
		{
			return "map/" + GetBundleName(missionId);
		}
	}
}

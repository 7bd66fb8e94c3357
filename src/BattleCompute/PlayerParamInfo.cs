/*
 * Holds parameter tables for battle code: per-buff rank arrays starting at rank 1, barrier amounts
 * whose last entry is the cap, turn limits, and the three debug menu item lists.
 * DebugAPIPageManager reads those lists through the get-prefixed properties to fill its list
 * pages.
 */
using System;
using System.Collections.Generic;

namespace BattleCompute
{
	/// <summary>
	/// プレイヤーパラメータ (バフのランク表など)
	/// </summary>
	public class PlayerParamInfo
	{
		// バフのランク表 (ランク1から順)
		public float[] AtkUpRanks;
		public float[] ScapeGoatRanks;
		public float[] AtkDownRanks;
		public float[] SlipRanks;
		public float[] ResistRanks;
		public float[] ReliefRanks;
		public float[] SpdUpRanks;
		public float[] SpdDownRanks;
		public float[] AdvUpRanks;
		public float[] AttrKillerRanks;
		// バリア量 (最後が上限)
		public int[] BarrierRanks;
		public int maxBuffTurn;
		public int ProtectMaxRank;
		public int TurnHealLimit;

		// デバッグメニューの項目 (APIトップ, キャラ, システム)
		public List<MenuListItemData> debugAPITopDataList = new List<MenuListItemData>();
		public List<MenuListItemData> debugCharaDataList = new List<MenuListItemData>();
		public List<MenuListItemData> debugSystemDataList = new List<MenuListItemData>();
		/// <summary>
		/// These return the same list instances, so changes made through them change the fields.
		/// </summary>
		public List<MenuListItemData> getdebugAPITopDataList { get { return debugAPITopDataList; } }
		public List<MenuListItemData> getdebugCharaDataList { get { return debugCharaDataList; } }
		public List<MenuListItemData> getdebugSystemDataList { get { return debugSystemDataList; } }
	}
}

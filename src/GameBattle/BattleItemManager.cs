using UnityEngine;
using System;

namespace GameBattle
{
	/// <summary>
	/// バトル中のアイテム
	/// </summary>
	public class BattleItemManager
	{
		public enum PotionType
		{
			ExRandom,
		}

		/// <summary>アイテムの出現、装着、レベルアップ、使用のエフェクト名</summary>
		public static string GetEmitEffectName(PotionType type) { return GetEffectName("emit", type); }
		public static string GetMountEffectName(PotionType type) { return GetEffectName("mount", type); }
		public static string GetLevelUpEffectName(PotionType type) { return GetEffectName("levelup", type); }
		public static string GetUseEffectName(PotionType type) { return GetEffectName("use", type); }

		static string GetEffectName(string kind, PotionType type)
		{
			return "item_" + kind + "_" + type.ToString().ToLower();
		}
	}
}

using System;

namespace GameBattle
{
	/// <summary>
	/// リーグバトルのアイテム設定
	/// </summary>
	[Serializable]
	public class BattleItemLeagueData : CloneObject<BattleItemLeagueData>
	{
		/// <summary>
		/// ランダムEXアイテムの効果 (LeagueItemInfo.exMask のビット位置と exProbs の添字)
		/// </summary>
		public enum RandomExType
		{
			AtkUp,
			Protect,
			SpeedUp,
			TurnHeal,
		}

		/// <summary>
		/// 出現するアイテムの設定
		/// </summary>
		[Serializable]
		public class Info : CloneObject<Info>
		{
			public BattleItemManager.PotionType potionType;
			public int emitCount;

			/// <summary>
			/// バトル中のアイテムに変換する。設定は複製して渡すので、アイテム側で書き換えても元の設定は変わらない
			/// </summary>
			public Item Convert()
			{
				return new Item( Clone );
			}
		}

		/// <summary>
		/// バトル中のアイテム
		/// </summary>
		public class Item
		{
			public Info info;
			public int emitCount;

			public Item( Info info )
			{
				this.info = info;
				this.emitCount = info.emitCount;
			}
		}
	}
}

using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトルの画面 (結果に出すドロップ数を持つ)
	/// </summary>
	public class BattlePageManager : ManagerPageBase
	{
		/// <summary>レア度ごとのドロップ数 (添字はレア度 - 1)</summary>
		public int[] battleDropCounts;

		public override void Awake()
		{
			base.Awake();

			SetParam(SceneList.SceneBattle);
		}
	}
}

/*
 * Static unit-ability context. DefaultSetting copies player parameters from the ExternalData
 * singleton, so playerParamInfo stays null until it runs.
 */
namespace GameBattle
{
	/// <summary>
	/// ユニットの能力の計算
	/// </summary>
	public static class CharacterUnitCompute
	{
		/// <summary>計算に使うプレイヤーのパラメーター</summary>
		public static BattleCompute.PlayerParamInfo playerParamInfo { get; private set; }

		public static void DefaultSetting()
		{
			playerParamInfo = SingleObject<ExternalData>.instance.playerParamInfo;
		}
	}
}

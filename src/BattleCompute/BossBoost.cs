namespace BattleCompute{
/// <summary>
/// ボスの強化
/// </summary>
public class BossBoost{
	/// <summary>
	/// 無効にする効果 (各バフの immune)
	/// </summary>
	public enum ImmuneType{
		DownAtk,
		SlipDamage,
		NotHealHp,
		NotAction,
		NotSkill,
		NotChange,
		NotHealChakra,
		Decelerator,
		Disadvantage,
	}
}
}

/// <summary>
/// リーグランキング報酬
/// </summary>
public class LeagueRewardUnit
{
    #region 変数

    public uint uid;             //!< キャラクターID
    public uint ulv;             //!< 初期化時のみ指定
    public int uexp;             //!< 初期化時のみ指定
    public int uslv;             //!< 初期化時のみ指定

    #endregion 変数

	public LeagueRewardUnit(){}

	/// <summary>
	/// Sets level and skill level to 1 and experience to 0. The parameterless constructor leaves
	/// all four fields at 0.
	/// </summary>
	public LeagueRewardUnit(uint unitId){
		uid = unitId;
		ulv = 1;
		uexp = 0;
		uslv = 1;
    }

	public LeagueRewardUnit(uint unitId, uint lv){
		uid = unitId;
		ulv = lv;
		uexp = 0;
		uslv = 1;
    }
}

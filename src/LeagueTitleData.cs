using System;

/// <summary>
/// リーグの称号 (LeagueLeagueData.titleId で参照される)
/// </summary>
[Serializable]
public class LeagueTitleData
{
	public uint titleId;

	public LeagueTitleData Clone()
	{
		return ( LeagueTitleData )this.MemberwiseClone();
	}
}

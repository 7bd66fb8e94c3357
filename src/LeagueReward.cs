/*
 * Reward item id; Clone returns a shallow MemberwiseClone copy.
 */
using System;

/// <summary>
/// リーグランキングの報酬アイテム
/// </summary>
[Serializable]
public class LeagueReward
{
	public uint itemId;

	public LeagueReward Clone()
	{
		return ( LeagueReward )this.MemberwiseClone();
	}
}

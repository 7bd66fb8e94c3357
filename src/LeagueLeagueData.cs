/*
 * Serializable record of one league's settings, with a shallow Clone.
 */
using UnityEngine;
using System;

using GameBattle;

[Serializable]
public class LeagueLeagueData
{
	public uint leagueId;
	public bool cpu1stTime;
	public uint titleId;

	public string leagueName = string.Empty;
	public string leagueNameLangId = string.Empty;
	public string detailLangId = string.Empty;
	public int losingStreak = -1;
	public int cpu1stlosingStreak = -1;

	//「 , 」区切りで格納されているステージid
	public string mapList = string.Empty;

	//初期化
	public LeagueLeagueData() {}

	/// <summary>
	/// All fields are value types or strings, so the shallow copy shares nothing mutable with the
	/// original.
	/// </summary>
	public LeagueLeagueData Clone()
	{
		return ( LeagueLeagueData )this.MemberwiseClone();
	}
}

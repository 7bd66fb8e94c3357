/*
 * Serializable record of one league season's settings. Its shallow Clone is independent because
 * every field is a value type or a string.
 */
using UnityEngine;
using System;

using GameBattle;

[Serializable]
public class LeagueSeasonData
{
	public enum SeasonType
	{
		Off = 0,
		On = 1,
	}

	/// <summary>
	/// uint.MaxValue marks a season id that is not set, and new instances start with it.
	/// </summary>
	public static uint InvalidSeasonId = uint.MaxValue;

	public uint seasonId = InvalidSeasonId;
	public SeasonType seasonType = SeasonType.Off;
	public string name = "_";
	public string nameLangId = "_";
	public uint stageId = 1000;
	public uint favourSeasonId;
	public int titleRewardAssetNameId = 0;
	public int rankingRewardAssetNameId = 0;
	public string titleRewardAssetName = "_";
	public string rankingRewardAssetName = "_";
	public string leagueTitleResetAssetName = "_";
	public int leagueTitleResetAssetNameId = 0;

	//入力先抽選を行うかどうか
	public	bool	isNewInputDecision = false;
	//入力先の状態を入力先ごとに分けるかどうか
	public	bool	isNewInputState    = false;




	public LeagueSeasonData(){}

	public LeagueSeasonData Clone()
	{
		return ( LeagueSeasonData )this.MemberwiseClone();
	}
}

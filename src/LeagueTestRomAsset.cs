/*
 * Builds paths to league data prefabs under Assets/Resources and loads them with Resources.Load.
 * Each Resource method gives the load path relative to the Resources folder, without extension.
 * Each Path method gives the matching project path ending in .prefab. The season and parameter
 * loaders return the asset's own objects or null, while the league, title and ranking loaders
 * return cloned entries.
 */
using System.Collections.Generic;
using UnityEngine;

////////////////////////////////////////////////
// リーグバトル用ROMデータ関連の設定情報の取得

public class LeagueTestRomAsset
{
	public static string SeasonDataResource(){
		return "LeagueData/" + "LeagueSeasonData";
	}

	public static string SeasonDataPath(){
		return SeasonDataDir() + SeasonDataName();
	}

	public static string SeasonDataDir(){
		return "Assets/Resources/LeagueData/";
	}

	public static string SeasonDataName(){
		return "LeagueSeasonData.prefab";
	}

	public static string LeagueDataResource(){
		return "LeagueData/" + LeagueDataFile();
	}

	public static string LeagueDataPath(){
		return LeagueDataDir() + LeagueDataFile() + ".prefab";
	}

	public static string LeagueDataDir(){
		return "Assets/Resources/LeagueData/";
	}

	public static string LeagueDataFile(){
		return "LeagueLeague";
	}

	public static string TitleDataResource(){
		return "LeagueData/" + TitleDataFile();
	}

	public static string TitleDataPath(){
		return TitleDataDir() + TitleDataFile() + ".prefab";
	}

	public static string TitleDataDir(){
		return "Assets/Resources/LeagueData/";
	}

	public static string TitleDataFile(){
		return "LeagueTitle";
	}

	/// <summary>
	/// id 4 gives LeagueRankingData/LeagueRanking_4, matching the RankingDataPath result
	/// Assets/Resources/LeagueRankingData/LeagueRanking_4.prefab.
	/// </summary>
	public static string RankingDataResource( uint id ){
		return "LeagueRankingData/" + RankingDataFile() + id;
	}

	public static string RankingDataPath( uint id ){
		return RankingDataDir() + RankingDataFile() + id +  ".prefab";
	}

	public static string RankingDataDir(){
		return "Assets/Resources/LeagueRankingData/";
	}

	public static string RankingDataFile(){
		return "LeagueRanking_";
	}

	public static string ParamDataResource(){
		return "LeagueData/" + "LeagueParamData";
	}

	public static string ParamDataPath(){
		return ParamDataDir() + ParamDataName();
	}

	public static string ParamDataDir(){
		return "Assets/Resources/LeagueData/";
	}

	public static string ParamDataName(){
		return "LeagueParamData.prefab";
	}

	/// <summary>
	/// Returns the list held by the loaded prefab, not a copy, so edits reach the loaded asset.
	/// Returns null if the prefab or its component is absent.
	/// </summary>
	public static List<LeagueSeasonData> LoadLeagueSeasonDatas(){
		var gameObj = Resources.Load( LeagueTestRomAsset.SeasonDataResource() ) as GameObject;
		if ( gameObj != null ){
			var module = gameObj.GetComponent<LeagueSeasonDataAsset>();
			if ( module != null ){
				return module.leagueSeasonDatas;
			}
		}
		return null;
	}

	/// <summary>
	/// Requires the prefab and its LeagueLeagueAsset component to exist, otherwise dereferencing
	/// them throws. Returns a new list of cloned entries.
	/// </summary>
	public static List<LeagueLeagueData> LoadLeagueDatas(){
		var gameObj = Resources.Load( LeagueTestRomAsset.LeagueDataResource() ) as GameObject;
		var module = gameObj.GetComponent<LeagueLeagueAsset>();
		var list = new List<LeagueLeagueData>();
		foreach( var data in module.leagueLeagues  ){
			list.Add( data.Clone() );
		}
		return list;
	}

	public static List<LeagueTitleData> LoadTitleDatas(){
		var gameObj = Resources.Load( LeagueTestRomAsset.TitleDataResource() ) as GameObject;
		var module = gameObj.GetComponent<LeagueTitleAsset>();
		var list = new List<LeagueTitleData>();
		foreach( var data in module.leagueTitles ){
			list.Add( data.Clone() );
		}
		return list;
	}

	/// <summary>
	/// Same steps as LoadLeagueDatas, applied to the ranking prefab named by id.
	/// </summary>
	public static List<LeagueRankingData> LoadRankingDatas( uint id ){
		var gameObj = Resources.Load( LeagueTestRomAsset.RankingDataResource( id ) ) as GameObject;
		var module = gameObj.GetComponent<LeagueRankingAsset>();
		var list = new List<LeagueRankingData>();
		foreach( var data in module.leagueRankings  ){
			list.Add( data.Clone() );
		}
		return list;
	}

	/// <summary>
	/// Returns the prefab's own LeagueParamData, not a copy, or null if the prefab or its component
	/// is absent.
	/// </summary>
	public static LeagueParamData LoadLeagueParamData(){
		var gameObj = Resources.Load( LeagueTestRomAsset.ParamDataResource() ) as GameObject;
		if ( gameObj != null ){
			var module = gameObj.GetComponent<LeagueParamDataAsset>();
			if ( module != null ){
				return module.leagueParamData;
			}
		}
		return null;
	}
}

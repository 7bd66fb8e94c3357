/*
 * Describes the reward tiers of a league ranking. Each LeagueRankingData covers a domestic rank
 * range and a global rank range, with its rewards. LeagueRankingAsset stores a set of tiers under
 * leagueRankingsId and builds id-numbered names for its prefab, binary, TSV and bundle forms.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameBattle;

[Serializable]
public class LeagueRankingData
{
    public uint rankingId;         //!< 管理用ID
    public uint frameId;           //!< 王冠フレーム
    public uint rankingStart = 1;  //!< ランキング開始順位
    public uint rankingEnd = 1;    //!< ランキング終了順位
	public uint rankingStartGlobal = 1;		//!< 海外ランキング開始順位
	public uint rankingEndGlobal = 1;		//!< 海外ランキング終了順位

    public List<LeagueReward> rewards = new List<LeagueReward>();         //!< サンプルアイテムのIDなど

	public LeagueRankingData(){}

	/// <summary>
	/// Makes a shallow copy plus a new rewards list built from each reward's Clone, so the two
	/// tiers do not share that list.
	/// </summary>
	public LeagueRankingData Clone()
	{
		LeagueRankingData clone = ( LeagueRankingData )this.MemberwiseClone();

		// Reward
		clone.rewards = new List<LeagueReward>();
		foreach( var one in this.rewards ){
			clone.rewards.Add( one.Clone() );
		}

		return clone;
	}
}

[Serializable]
public class LeagueRankingAsset : MonoBehaviour
{
	public uint leagueRankingsId;
	public List<LeagueRankingData> leagueRankings = new List<LeagueRankingData>();
	
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueRankingData/";
	}

	public static string GetAssetFile()
	{
		return "LeagueRanking_";
	}

	/// <summary>
	/// This overload points at the .bytes binary under ImportAssets; for example, id 4 gives
	/// .../LeagueRankingDataBin/LeagueRanking_4.bytes. By contrast, GetAssetPath(string) and
	/// GetResourcesPath(uint) point at prefabs.
	/// </summary>
	public static string GetAssetPath( uint id )
	{
		return "Assets/ImportAssets/LeagueRankingDataBin/" + GetAssetFile() + id + ".bytes";
	}

	public static string GetResourcesPath( uint id )
	{
		return GetAssetDir() + GetAssetFile() + id + ".prefab";
	}

	public static string GetTSVDir()
	{
		//エクセルのある場所
		return "Assets" + "/../TsvData/";
	}

	public static string GetTSVFile( uint id )
	{
		return "LeagueRanking_" + id + ".tsv";
	}

	public static string GetTSVDirReward()
	{
		return GetTSVDir() + "LeagueRanking/";
	}

	/// <summary>
	/// GetTSVFileRanking(2, 5) gives LeagueRanking_2_5.tsv, and GetTSVFileReward gives the same
	/// name without the extension.
	/// </summary>
	public static string GetTSVFileRanking( uint leagueRankingsId , uint id )
	{
		return "LeagueRanking_" + leagueRankingsId + "_" + id + ".tsv";
	}

	public static string GetTSVFileReward( uint leagueRankingsId , uint id )
	{
		return "LeagueRanking_" + leagueRankingsId + "_" + id;
	}

	/// <summary>
	/// Bundle-relative path with no extension, such as LeagueRankingDataBin/LeagueRanking_4.
	/// </summary>
	public static string GetResourcePath( uint id )
	{
		return GetResourceDir() + GetAssetFile() + id;
	}

	public static string GetResourceDir()
	{
		return "LeagueRankingDataBin/";
	}

	public static string GetPrefix()
	{
		return "LeagueRanking_";
	}

	public static string GetAssetPath( string name )
	{
		return GetAssetDir() + name + ".prefab";
	}

	public List<LeagueRankingData> Clone()
	{
		var list			= new  List<LeagueRankingData>();

		foreach( var data in leagueRankings ){
			list.Add( data.Clone() );
		}

		return list;
	}

	/// <summary>
	/// Parses the digits between the first "LeagueRanking_" and ".prefab", so
	/// .../LeagueRanking_7.prefab gives 7. A missing ".prefab" or a non-numeric id throws.
	/// </summary>
	public static uint GetLeagueRankingsId( string file_name )
	{
		var prefix = GetAssetFile();


		var prefixStartIndex = file_name.IndexOf( prefix );

		var id_str = file_name.Remove( 0 , prefixStartIndex + prefix.Length );

		var prefixEndIndex = id_str.IndexOf( ".prefab" );
		
		id_str = id_str.Remove(prefixEndIndex);

		return uint.Parse( id_str );
	}

	/// <summary>
	/// Stores the given list itself, not a copy.
	/// </summary>
	public void SetData( List<LeagueRankingData> list )
	{
		leagueRankings = list;
	}
}

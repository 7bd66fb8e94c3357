/*
 * Stores the league list on a MonoBehaviour and builds its editor, TSV and asset-bundle paths.
 * Clone copies every entry, and GetLeagueLeaguesId recovers the numeric id from a prefab file
 * name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GameBattle;

[Serializable]
public class LeagueLeagueAsset : MonoBehaviour
{
	public List<LeagueLeagueData> leagueLeagues = new List<LeagueLeagueData>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueData/";
	}

	public static string GetAssetFile()
	{
		return "LeagueLeague";
	}

	/// <summary>
	/// Returns the prefab path under Assets/SourceResources/LeagueData, the same path
	/// GetAssetPath() gives. GetResourcePath instead returns the bundle-relative
	/// LeagueDataBin/LeagueLeague.bytes.
	/// </summary>
	public static string GetResourcesPath()
	{
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	public static string GetTSVDir()
	{
		//エクセルのある場所
		return "Assets" + "/../TsvData/";
	}

	public static string GetTSVFile()
	{
		return "LeagueLeague.tsv";
	}

	public static string GetTSVDirReward()
	{
		return GetTSVDir();	//テーブルを分けず一つにまとめたため
	}

	public static string GetTSVFileLeague()
	{
		return "LeagueLeague.tsv";	//テーブルを分けず一つにまとめたため
	}

	public static string GetTSVFileReward()
	{
		return "LeagueLeague";
	}

	public static string GetResourcePath()
	{
		return GetResourceDir() + GetResourceName();
	}

	public static string GetResourceDir()
	{
		return "LeagueDataBin/";
	}

	public static string GetResourceName()
	{
		return "LeagueLeague.bytes";
	}

	public static string GetPrefix()
	{
		return "LeagueLeague";
	}

	public static string GetAssetPath( string name )
	{
		return GetAssetDir() + name + ".prefab";
	}

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName() + ".prefab";
	}

	public static string GetAssetBinPath()
	{
		return GetAssetBinDir() + GetAssetName() + ".bytes";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets" + "/LeagueDataBin/";
	}

	public static string GetAssetName()
	{
		return GetAssetFile();
	}

	/// <summary>
	/// Returns a new list of cloned entries, so editing it leaves leagueLeagues unchanged.
	/// </summary>
	public List<LeagueLeagueData> Clone()
	{
		var list = new List<LeagueLeagueData>();

		foreach( var data in leagueLeagues ){
			list.Add( data.Clone() );
		}

		return list;
	}

	/// <summary>
	/// Takes the text after the first "LeagueLeague" and before ".prefab" and parses it, so
	/// .../LeagueLeague12.prefab gives 12. A missing ".prefab" or a non-numeric id throws.
	/// </summary>
	public static uint GetLeagueLeaguesId( string file_name )
	{
		var prefix = GetAssetFile();

		var prefixStartIndex = file_name.IndexOf( prefix );

		var id_str = file_name.Remove( 0 , prefixStartIndex + prefix.Length );

		var prefixEndIndex = id_str.IndexOf( ".prefab" );
		
		id_str = id_str.Remove(prefixEndIndex);

		return uint.Parse( id_str );
	}
}

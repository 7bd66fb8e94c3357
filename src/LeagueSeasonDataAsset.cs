/*
 * Stores the season list on a MonoBehaviour and builds its prefab, binary, TSV and asset-bundle
 * paths.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GameBattle;

[Serializable]
public class LeagueSeasonDataAsset : MonoBehaviour
{
	public List<LeagueSeasonData> leagueSeasonDatas = new List<LeagueSeasonData>();

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources" + "/LeagueData/";
	}

	public static string GetAssetName()
	{
		return "LeagueSeasonData.prefab";
	}

	/// <summary>
	/// Gives Assets/ImportAssets/LeagueDataBin/LeagueSeasonData.bytes, the file that
	/// GetResourcePath names relative to the bundle.
	/// </summary>
	public static string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}

	public static string GetBinDir()
	{
		return "Assets/ImportAssets" + "/LeagueDataBin/";
	}

	//アセットバンドルの名前
	public static string GetBinName()
	{
		return "LeagueSeasonData.bytes";
	}

	/// <summary>
	/// Gives Assets/../TsvData/LeagueSeasonData.tsv, which points to a TsvData folder beside the
	/// Assets folder.
	/// </summary>
	public static string GetTSVPath()
	{
		return "Assets" + "/../TsvData/" + GetTSVName();
	}

	public static string GetTSVName()
	{
		return "LeagueSeasonData.tsv";
	}

	//アセットバンドルの格納フォルダを検索
	public static string GetResourcePath()
	{
		return GetResourceDir() + GetResourceName();
	}

	//アセットバンドルのフォルダ位置指定
	public static string GetResourceDir()
	{
		return "LeagueDataBin/";
	}
	//アセットバンドルの名前
	public static string GetResourceName()
	{
		return "LeagueSeasonData.bytes";
	}
}

/*
 * Wraps LeagueParamData in a MonoBehaviour asset and in a serializable bin class, and builds the
 * prefab, binary and asset-bundle paths for it.
 */
using UnityEngine;
using System;

using GameBattle;

[Serializable]
public class LeagueParamDataBin
{
	//先行優勢残り時間
	public LeagueParamData leagueParamData = new LeagueParamData();

	public LeagueParamDataBin(){}

	/// <summary>
	/// Keeps a reference to the asset's LeagueParamData, not a copy, so changes made through either
	/// object are seen by both. A null asset leaves the new default instance in place.
	/// </summary>
	public LeagueParamDataBin( LeagueParamDataAsset asset )
	{

		if ( asset != null)
		{

			leagueParamData = asset.leagueParamData;
		}
	}
}

[Serializable]
public class LeagueParamDataAsset : MonoBehaviour
{

	//先行優勢残り時間
	public LeagueParamData leagueParamData = new LeagueParamData();

	/// <summary>
	/// Gives Assets/SourceResources/LeagueData/LeagueParamData.prefab.
	/// </summary>
	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources" + "/LeagueData/";
	}

	//アセットバンドルのパス指定
	public static string GetAssetName()
	{
		return "LeagueParamData.prefab";
	}

	public static string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}

	//バイナリテーブルの格納場所指定
	public static string GetBinDir()
	{
		return "Assets/ImportAssets" + "/LeagueDataBin/";
	}

	//アセットバンドルの名前
	public static string GetBinName()
	{
		return "LeagueParamData.bytes";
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
		return "LeagueParamData.bytes";
	}
}

/*
 * Groups ranking tier lists by ranking id for a list view, and stores those groups on a
 * MonoBehaviour along with its prefab, binary and bundle paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameBattle;

/// <summary>
/// ランキング一覧表示で使われる想定のクラス
/// </summary>
[Serializable]
public class LeagueCombinedRankingData
{
    public uint rankingId;         //!< 管理用ID
    public List<LeagueRankingData> rankingDatas;

    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    public LeagueCombinedRankingData()
    {
    }

    /// <summary>
    /// プロパティを指定して初期化するコンストラクタ
    /// </summary>
    public LeagueCombinedRankingData(uint rankingId, List<LeagueRankingData> rankingDatas)
    {
        // The list is stored as given, not copied. The parameterless constructor leaves
        // rankingDatas null.
        this.rankingId = rankingId;
        this.rankingDatas = rankingDatas;
    }
}

/// <summary>
/// LeagueRankingDataTableが参照するアセット
/// ランキング情報の参照句
/// </summary>

[Serializable]
public class LeagueRankingListAsset : MonoBehaviour
{
    public List<LeagueCombinedRankingData> rankingDatas = new List<LeagueCombinedRankingData>();

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName() + ".prefab";
	}

	/// <summary>
	/// Gives Assets/ImportAssets/LeagueDataBin/LeagueRankingDataList.bytes. This is the same file
	/// that GetResourcePath names relative to the bundle.
	/// </summary>
	public static string GetAssetBinPath()
	{
		return GetAssetBinDir() + GetAssetName() + ".bytes";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueRankingDataList/";
	}
	
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/LeagueDataBin/";
	}

	public static string GetAssetName()
	{
		return "LeagueRankingDataList";
	}

	//アセットバンドルの格納フォルダを検索
	public static string GetResourcePath()
	{
		return "LeagueDataBin/" + GetResourceName();
	}

	//アセットバンドルの名前
	public static string GetResourceName()
	{
		return "LeagueRankingDataList.bytes";
	}
}

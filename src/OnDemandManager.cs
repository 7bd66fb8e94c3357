/*
 * Static hand-off for the on-demand scene: a caller stores the bundles and a follow-up callback,
 * and the scene reads them back. LoadCriMovie loads the selected characters' movie bundles one at
 * a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class OnDemandManager
{
	private static List<AssetBundleAssetData> assetBundleDatas = new List<AssetBundleAssetData>();
	private static Action postCallback;

	/// <summary>
	/// オンデマンドシーンでダウンロードするものと、その後の処理 (遷移) を渡す
	/// </summary>
	public static void SetAssetBundleDatas(List<AssetBundleAssetData> datas, Action callback)
	{
		// The list is kept by reference, not copied, and replaces the earlier one.
		assetBundleDatas = datas;
		postCallback = callback;
	}

	public static List<AssetBundleAssetData> GetAssetBundleDatas()
	{
		return assetBundleDatas;
	}

	public static Action GetPostCallback()
	{
		return postCallback;
	}

	/// <summary>
	/// 出撃するキャラの奥義ムービーのうち、端末に無いものをダウンロードする (ムービーの無いキャラもいる)
	/// </summary>
	public static IEnumerator LoadCriMovie(MonoBehaviour owner)
	{
		AssetBundleResource.ABRManager abrm = SingleObject<AssetBundleResource.ABRManager>.instance;
		foreach (uint id in SingleObject<ExternalData>.instance.selectCharaIds) {
			string name = "movie_" + id;
			// Example: character id 7 loads bundle "movie/movie_7" with asset "movie_7"; the empty
			// callback ignores the result.
			yield return owner.StartCoroutine(abrm.LoadAssetBundleCoroutine("movie/" + name, name, false, false, true, movie => { }));
		}
	}
}

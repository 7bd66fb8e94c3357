/*
 * Downloads the bundles of an ABRTrimmedList that AssetBundleServer has not cached. Cache makes
 * one download enumerator per missing bundle, and each Update steps at most parallel of them. The
 * callback runs once, with true when every download has succeeded or false on the first failure.
 * remains drops only on success, so assetBundleMax minus GetAssetBundleRemains is the finished
 * count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AssetBundleResource
{
	/// <summary>
	/// 端末にないアセットバンドルをダウンロードしてキャッシュする。Update を毎フレーム呼んで進める
	/// </summary>
	public class ABRCache
	{
		private readonly List<IEnumerator> downloads = new List<IEnumerator>();
		private Action<bool> callback;
		private int parallel;
		private int remains;
		private AssetBundleServer.Result error;

		/// <summary>キャッシュするアセットバンドルの数</summary>
		public int assetBundleMax { get; private set; }

		public int GetAssetBundleRemains()
		{
			return remains;
		}

		/// <summary>
		/// 端末にないものを数えてダウンロードを始める。全部終わると callback(true)、失敗すると callback(false) (Cache をもう一度呼ぶとやり直す)
		/// </summary>
		public void Cache(ABRTrimmedList list, Action<bool> callback)
		{
			this.callback = callback;
			parallel = list.param.parallel;
			error = AssetBundleServer.Result.Success;
			downloads.Clear();
			foreach (AssetBundleAssetData data in list.datas)
			{
				if (!AssetBundleServer.IsCached(data.path)) downloads.Add(AssetBundleServer.Download(data.path, OnDownload));
			}
			assetBundleMax = remains = downloads.Count;
		}

		private void OnDownload(AssetBundleServer.Result result)
		{
			if (result == AssetBundleServer.Result.Success) remains--;
			else error = result;
		}

		/// <summary>
		/// 同時に parallel 個までダウンロードを進める。全部終わった時に true
		/// </summary>
		public bool Update()
		{
			if (callback == null) return false;

			// Walks the first parallel enumerators backwards so RemoveAt shifts no index still to
			// be visited; with 5 downloads and parallel 2 it steps indices 1 then 0, and a
			// finished one frees a slot for the next.
			for (int i = Math.Min(downloads.Count, parallel) - 1; i >= 0; i--)
			{
				if (!downloads[i].MoveNext()) downloads.RemoveAt(i);
			}

			if (remains == 0 || error != AssetBundleServer.Result.Success)
			{
				// The callback is cleared before it is invoked, so a Cache call made inside it
				// installs a new callback that is not wiped.
				Action<bool> end = callback;
				callback = null;
				end(remains == 0);
			}
			return remains == 0;
		}

		/// <summary>
		/// リストのアセットバンドルが全部端末にあるかを返す
		/// </summary>
		public static IEnumerator IsAllCachedCoroutine(ABRTrimmedList list, Action<bool> callback)
		{
			callback(list.datas.TrueForAll(data => AssetBundleServer.IsCached(data.path)));
			yield break;
		}
	}
}

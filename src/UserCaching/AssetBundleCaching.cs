/*
 * Saves the device's cached bundle paths only when forced, or when the list differs in content or
 * order from the saved one.
 */
using System.Collections.Generic;
using System.Linq;

namespace UserCaching
{
	/// <summary>
	/// 端末にキャッシュしたアセットバンドルの一覧を端末に保存する
	/// </summary>
	public static class AssetBundleCaching
	{
		/// <summary>
		/// 一覧が保存済みのものと違う時だけ保存する (force なら必ず保存)
		/// </summary>
		public static void SaveCacheList(bool force)
		{
			List<string> list = AssetBundleServer.GetCachedPaths();
			if (!force && list.SequenceEqual(AssetBundleServer.savedCacheList)) return;
			AssetBundleServer.savedCacheList = list;
		}
	}
}

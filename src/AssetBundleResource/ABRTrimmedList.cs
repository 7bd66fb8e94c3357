/*
 * Pairs the bundle list filtered by ABRManager.TrimAssetBundle with the download settings to use
 * for it.
 */
using System.Collections.Generic;

namespace AssetBundleResource
{
	/// <summary>
	/// 今の言語とチュートリアルの状態で要るアセットバンドルと、そのダウンロードの設定
	/// </summary>
	public class ABRTrimmedList
	{
		public readonly List<AssetBundleAssetData> datas;
		public readonly ABRParam param;

		public ABRTrimmedList(List<AssetBundleAssetData> datas, ABRParam param)
		{
			this.datas = datas;
			this.param = param;
		}
	}
}

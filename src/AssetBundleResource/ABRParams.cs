/*
 * Holds shared download settings; on-demand downloads run two at a time.
 */
namespace AssetBundleResource
{
	public static class ABRParams
	{
		/// <summary>オンデマンドダウンロードの設定</summary>
		public static readonly ABRParam onDemandParams = new ABRParam { parallel = 2 };
	}
}

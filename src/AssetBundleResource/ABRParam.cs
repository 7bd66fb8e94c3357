namespace AssetBundleResource
{
	/// <summary>
	/// ダウンロードの設定
	/// </summary>
	public class ABRParam
	{
		/// <summary>同時にダウンロードする数</summary>
		public int parallel;
	}
}

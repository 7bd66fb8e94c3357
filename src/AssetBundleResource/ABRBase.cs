/*
 * Holds one static flag for the asset-bundle network error display: Open sets it, Close clears it,
 * IsOpened reads it.
 */
namespace AssetBundleResource
{
	/// <summary>
	/// アセットバンドル読み込みのネットワークエラー表示。リトライで閉じるまで開いたまま
	/// </summary>
	public static class ABRBase
	{
		private static bool isOpenedNetworkError;

		public static void OpenNetworkError()
		{
			isOpenedNetworkError = true;
		}

		/// <summary>ネットワークエラーのリトライボタン</summary>
		public static void CloseNetworkError()
		{
			isOpenedNetworkError = false;
		}

		public static bool IsOpenedNetworkError()
		{
			return isOpenedNetworkError;
		}
	}
}

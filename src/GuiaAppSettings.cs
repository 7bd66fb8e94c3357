/// <summary>
/// アプリの設定
/// </summary>
public static class GuiaAppSettings
{
	/// <summary>
	/// 配信地域 (UserInfo.region_code の値)
	/// </summary>
	public enum REGION
	{
		JPN,
	}
}

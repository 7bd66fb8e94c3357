/// <summary>
/// 画面の設定
/// </summary>
public static class SystemConfig
{
	/// <summary>仮想画面の幅</summary>
	public const int virtualScreenWidth = 640;
	/// <summary>仮想画面の高さ</summary>
	public const int virtualScreenHeight = 1136;
}

/// <summary>
/// アセットバンドル 1 つの情報
/// </summary>
public class AssetBundleAssetData
{
	public string path;
	/// <summary>言語別のデータならその言語 (空なら全言語共通)</summary>
	public string language = string.Empty;
	/// <summary>チュートリアル中だけ使うデータ</summary>
	public bool isTutorial;
}

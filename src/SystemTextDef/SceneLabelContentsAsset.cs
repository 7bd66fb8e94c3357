/*
 * Serialized header entry for one mode; an empty labelText makes IsDisableHeader true, and
 * isChange allows the change check.
 */
namespace SystemTextDef
{
	/// <summary>
	/// 遷移モードごとのヘッダーのラベル (テキストが空ならヘッダーを出さない) とヘルプ
	/// </summary>
	[System.Serializable]
	public class SceneLabelContentsAsset
	{
		public TransitMode transitMode;
		public string labelText;
		/** ヘッダーのテキストを変える */
		public bool isChange;
		public TransitModeParamData transitParamHelp = new TransitModeParamData();
	}
}

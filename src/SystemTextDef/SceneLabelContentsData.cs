namespace SystemTextDef
{
	/// <summary>
	/// 表示中のラベル
	/// </summary>
	public class SceneLabelContentsData
	{
		public string labelText;
	}
}

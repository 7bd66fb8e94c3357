/// <summary>
/// 遷移モードごとのヘルプ (ヘルプボタンの状態とヘルプページへの遷移)
/// </summary>
[System.Serializable]
public class TransitModeParamData
{
	public enum HelpType
	{
		Non,
		Help,
		Description,
	}

	/// <summary>
	/// The help page's target mode, stored as an int in TransitParam.to.
	/// </summary>
	public TransitParam transitParam = new TransitParam();
	public HelpType helpButton_state;
}

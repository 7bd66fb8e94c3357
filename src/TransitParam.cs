/// <summary>
/// 遷移パラメータ (遷移先のモード)
/// </summary>
[System.Serializable]
public class TransitParam
{
	public int to;
}

/// <summary>
/// 範囲(サークル)のマスターデータ
/// </summary>
public class CircleData
{
	public uint id;
	public string langId;
}

namespace Gimmick
{
	/// <summary>
	/// ギミックの種類。値は GimmickData.typeId と LeagueItemInfo.exGimmickMask のビット位置
	/// </summary>
	public enum Type
	{
	}
}

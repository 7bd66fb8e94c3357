namespace Gimmick
{
	/// <summary>
	/// ギミックの前後関係 (手前、奥、ユニットと同じ並び)
	/// </summary>
	public enum OffsetType
	{
		Front,
		Back,
		Center,
	}
}

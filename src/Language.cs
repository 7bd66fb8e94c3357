/// <summary>
/// 表示言語
/// </summary>
public enum Language
{
	Japanese,
}

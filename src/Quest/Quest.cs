/// <summary>
/// クエストの名前空間 (GameManager が読み込む。そこから使うものはない)
/// </summary>
namespace Quest
{
}

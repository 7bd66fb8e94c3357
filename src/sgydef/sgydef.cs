/// <summary>
/// ゲームの定義の名前空間 (SubMissionPresetAsset が読み込む。そこから使うものはない)
/// </summary>
namespace sgydef
{
}

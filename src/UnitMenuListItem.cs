using UnityEngine;

/// <summary>
/// メニューリストの項目表示
/// </summary>
public class UnitMenuListItem : MonoBehaviour
{
	public int menuId;

	/// <summary>
	/// メニュー名
	/// </summary>
	public new UILabel name;

	public void DebugListSetData(int _menuId, string _title)
	{
		menuId = _menuId;
		name.text = _title;
	}
}

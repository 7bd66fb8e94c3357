using UnityEngine;

/// <summary>
/// システムアイテムクラス
/// </summary>
public class DebugSystemListItem : LanguageUtil
{
	/// <summary>
	/// メニューID
	/// </summary>
	[HideInInspector]
	public int menuId;

	/// <summary>
	/// メニュー名
	/// </summary>
	public UILabel label;

	/// <summary>
	/// リストアイテムの設定
	/// </summary>
	/// <param name="_menuId">menuId</param>
	/// <param name="_title">メニュー名</param>
	public void SetData(int _menuId, string _title)
	{
		// menuId is hidden in the Inspector because it is set here at runtime.
		menuId = _menuId;
		label.text = _title;
	}
}

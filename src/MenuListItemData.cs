/*
 * Menu entry data, sorted by menuId through Comparer.
 */
using System.Collections.Generic;

/// <summary>
/// メニューリストの項目データ
/// </summary>
public class MenuListItemData
{
	public enum RomType
	{
		All,
	}

	public int menuId;
	/// <summary>
	/// 項目に表示する文字列 (タイトルがなければ言語IDを文字列で持つ)
	/// </summary>
	public string langId;

	public MenuListItemData(int menuId, int langId, RomType romType, string title, string detailUrl)
	{
		this.menuId = menuId;
		// A null or empty title falls back to the language id as text, so langId 12 gives "12";
		// romType and detailUrl are not kept.
		this.langId = string.IsNullOrEmpty(title) ? langId.ToString() : title;
	}

	/// <summary>
	/// メニューID順に並べる
	/// </summary>
	public class Comparer : IComparer<MenuListItemData>
	{
		public int Compare(MenuListItemData a, MenuListItemData b)
		{
			return a.menuId.CompareTo(b.menuId);
		}
	}
}

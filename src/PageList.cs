/*
 * Ordered page list. Transit calls Change only on pages whose state differs for the mode, Update
 * runs the pages that are on, and IsOnTransitMode tells whether any page takes a mode.
 */
using System.Collections.Generic;

/// <summary>
/// ManagerPageBase のページ一覧
/// </summary>
public class PageList
{
	private List<PageBase> list = new List<PageBase>();

	public void AddPage(PageBase page)
	{
		list.Add(page);
	}

	/// <summary>
	/// モードで ON になるページを開き、それ以外を閉じる
	/// </summary>
	public void Transit(TransitMode mode)
	{
		for (int i = 0; i < list.Count; i++)
		{
			bool isOn = list[i].isOnTransitMode(mode);
			if (isOn != list[i].isOn) list[i].Change(isOn);
		}
	}

	public void Update()
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].isOn) list[i].Update();
		}
	}

	public bool IsOnTransitMode(TransitMode mode)
	{
		return list.Exists(page => page.isOnTransitMode(mode));
	}
}

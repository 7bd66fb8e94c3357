/*
 * Builds a scrolling list of debug character-tool menu entries. Initialize sorts the supplied menu
 * data, wraps each entry in a Menu and creates rows only for the first table.viewCount positions.
 * Update then calls UpdateList every frame, but UpdateList does work only when GetIdPos returns a
 * new scroll index. When it does, it rebuilds menus from
 * mpb.ed.playerParamInfo.getdebugCharaDataList and adds rows for the unfilled indices near pos.
 * SetItem positions each row and gives it the langId of that data list entry as its title.
 */
using System.Collections.Generic;

public class InfiniteScrollDebugCharaList : InfiniteScrollBase
{
	public List <InfiniteScrollDebugCharaListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;

	public void Initialize (List <MenuListItemData> _menuListItemDataList)
	{
		if (listItemPrefab == null) return;

		ResetListItems(true);

		// max is 0 for an empty list, which makes Update skip UpdateList entirely.
		max = _menuListItemDataList.Count;

		_menuListItemDataList.Sort(new MenuListItemData.Comparer());
		menus = new List <InfiniteScrollDebugCharaListItem.Menu>();
		for (int i = 0; i < max; i++)
		{
			InfiniteScrollDebugCharaListItem.Menu menu = new InfiniteScrollDebugCharaListItem.Menu(_menuListItemDataList[i]);
			menus.Add(menu);
		}
		for (int i = 0; i < max; i++)
		{
			if (i >= menus.Count) break;

			InfiniteScrollDebugCharaListItem.Menu menu = menus[i];
			// Rows beyond the visible count are not created now; UpdateList creates them as they
			// scroll into range.
			if (i < table.viewCount) SetItem(menu, i);
		}

		offsetHeight = 50;
		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();

		if (max < 1)
			return;

		UpdateList();
	}

	public override void UpdateList()
	{
		int pos = GetIdPos();
		if (beforeIdPos == pos)
			return;

		beforeIdPos = pos;

		InfiniteScrollDebugCharaListItem[] items = table.GetComponentsInChildren<InfiniteScrollDebugCharaListItem>();
		// If enough rows already exist, the loop covers that many indices; otherwise it covers the
		// full character data list count.
		int _viewCount = table.viewCount <= items.Length ? items.Length : mpb.ed.playerParamInfo.getdebugCharaDataList.Count;

		// The loop begins at pos - 1, so a partly visible row above the view is also filled.
		for (int i = pos - 1; i < pos + _viewCount; i++)
		{
			if (i < 0) continue;
			if (i > max - 1) continue;

			// The bound check above uses max from before this refresh; menus is rebuilt from the
			// data list before menus[i] is taken.
			max = mpb.ed.playerParamInfo.getdebugCharaDataList.Count;
			menus = new List<InfiniteScrollDebugCharaListItem.Menu>();
			for (int m = 0; m < max; m++)
			{
				InfiniteScrollDebugCharaListItem.Menu menu = new InfiniteScrollDebugCharaListItem.Menu(mpb.ed.playerParamInfo.getdebugCharaDataList[m]);
				menus.Add(menu);
			}
			InfiniteScrollDebugCharaListItem.Menu data = menus[i];

			bool exist = false;
			foreach (var item in items)
			{
				if (item.listNo == i) exist = true;
			}
			// Indices that already have a row are skipped, which keeps rows from being duplicated.
			if (exist) continue;

			SetItem(data, i);
		}

		// The height is 125 per data entry; for example, 12 entries make 1500.
		table.totalHeight = 125 * mpb.ed.playerParamInfo.getdebugCharaDataList.Count;
	}

	private void SetItem(InfiniteScrollDebugCharaListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null) return;

		/** アイテム生成 */
		UnityEngine.GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);

		/** 位置調整 */
		float listItemMargin = 30.0f;
		// With cellHeight 100 and cellPadiding 25, row 3 is placed at y = -30 - 375 = -405.
		item.transform.localPosition = new UnityEngine.Vector3(0.0f, -listItemMargin + (_listNo * -(cellHeight + cellPadiding)), 0.0f);
		item.name = _listNo.ToString();

		/** リストアイテムパラメータの設定 */
		InfiniteScrollDebugCharaListItem listItem = item.GetComponent<InfiniteScrollDebugCharaListItem>();
		// The created object is destroyed if it has no list item component or no menu to show.
		if (listItem == null || _menu == null)
		{
			UnityEngine.Object.DestroyObject(item);
			return;
		}
		listItem.listNo = _listNo;
		listItem.menu = _menu;
		listItem.mParentTrans = table.transform;
		listItem.manager = this.gameObject;

		listItem.scrollList = this;
		listItem.UpdateTableItem();

		// The title is looked up by _listNo in the data list, not taken from _menu, so the two
		// must stay in the same order.
		listItem.SetData(_menu.itemData.menuId, mpb.ed.playerParamInfo.getdebugCharaDataList[_listNo].langId, ref debugAPIPageManager);
	}
}

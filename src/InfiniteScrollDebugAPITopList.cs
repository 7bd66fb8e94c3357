/*
 * Builds a scrolling list of debug API menu entries. Initialize sorts the given menu data, wraps
 * each entry in a Menu and creates rows only for the first table.viewCount positions. After that,
 * Update calls UpdateList every frame, and UpdateList acts only when the scroll index from
 * GetIdPos changes. At that point it rebuilds menus from
 * mpb.ed.playerParamInfo.getdebugAPITopDataList rather than from the list passed to Initialize. It
 * then adds rows for the indices around pos that have no child row yet. SetItem places each new
 * row by its index and takes its text from the langId of that same data list.
 */
using System.Collections.Generic;

public class InfiniteScrollDebugAPITopList : InfiniteScrollBase
{
	public List <InfiniteScrollDebugAPITopListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;

	public void Initialize (List <MenuListItemData> _menuListItemDataList)
	{
		if (listItemPrefab == null) return;

		ResetListItems(true);

		// max drives both loops below and the guard in Update; an empty list gives 0, so Update
		// never reaches UpdateList.
		max = _menuListItemDataList.Count;

		_menuListItemDataList.Sort(new MenuListItemData.Comparer());
		menus = new List <InfiniteScrollDebugAPITopListItem.Menu>();
		for (int i = 0; i < max; i++)
		{
			InfiniteScrollDebugAPITopListItem.Menu menu = new InfiniteScrollDebugAPITopListItem.Menu(_menuListItemDataList[i]);
			menus.Add(menu);
		}
		for (int i = 0; i < max; i++)
		{
			if (i >= menus.Count) break;

			InfiniteScrollDebugAPITopListItem.Menu menu = menus[i];
			// Only rows that fit the view are created here; the remaining rows are created later
			// by UpdateList as the list scrolls.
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

		InfiniteScrollDebugAPITopListItem[] items = table.GetComponentsInChildren<InfiniteScrollDebugAPITopListItem>();
		// If the existing rows already number at least viewCount, the window spans that many rows;
		// otherwise it spans the whole data list.
		int _viewCount = table.viewCount <= items.Length ? items.Length : mpb.ed.playerParamInfo.getdebugAPITopDataList.Count;

		// The window starts one index above pos, so the row just above the view is filled too;
		// indices outside 0 to max-1 are skipped.
		for (int i = pos - 1; i < pos + _viewCount; i++)
		{
			if (i < 0) continue;
			if (i > max - 1) continue;

			// The range check above uses max as it was before this refresh; menus is then rebuilt
			// so menus[i] reads the current data list.
			max = mpb.ed.playerParamInfo.getdebugAPITopDataList.Count;
			menus = new List<InfiniteScrollDebugAPITopListItem.Menu>();
			for (int m = 0; m < max; m++)
			{
				InfiniteScrollDebugAPITopListItem.Menu menu = new InfiniteScrollDebugAPITopListItem.Menu(mpb.ed.playerParamInfo.getdebugAPITopDataList[m]);
				menus.Add(menu);
			}
			InfiniteScrollDebugAPITopListItem.Menu data = menus[i];

			bool exist = false;
			foreach (var item in items)
			{
				// A row whose listNo matches i is already shown, so no second row is created for
				// that index.
				if (item.listNo == i) exist = true;
			}
			if (exist) continue;

			SetItem(data, i);
		}

		// Each entry counts 125 units of height; for example, 8 entries give a total height of
		// 1000.
		table.totalHeight = 125 * mpb.ed.playerParamInfo.getdebugAPITopDataList.Count;
	}

	private void SetItem(InfiniteScrollDebugAPITopListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null) return;

		/** アイテム生成 */
		UnityEngine.GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);

		/** 位置調整 */
		float listItemMargin = 30.0f;
		// The row's y position is -30 minus listNo times (cellHeight + cellPadiding); with values
		// 100 and 25, row 2 sits at -280.
		item.transform.localPosition = new UnityEngine.Vector3(0.0f, -listItemMargin + (_listNo * -(cellHeight + cellPadiding)), 0.0f);
		item.name = _listNo.ToString();

		/** リストアイテムパラメータの設定 */
		InfiniteScrollDebugAPITopListItem listItem = item.GetComponent<InfiniteScrollDebugAPITopListItem>();
		// A prefab without the item component, or a null menu, leaves no row behind.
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

		// The title string is the langId of the data list entry at _listNo, so the data list must
		// hold at least _listNo + 1 entries.
		listItem.SetData(_menu.itemData.menuId, mpb.ed.playerParamInfo.getdebugAPITopDataList[_listNo].langId, ref debugAPIPageManager);
	}
}

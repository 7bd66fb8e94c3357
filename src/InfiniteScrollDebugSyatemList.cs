/*
 * Builds and scrolls the debug system menu. Initialize sorts the given MenuListItemData list in
 * place with MenuListItemData.Comparer, wraps each entry in a Menu and spawns cells for the first
 * table.viewCount rows. Later, UpdateList runs when the scroll position changes and takes its
 * rows, count and titles from getdebugSystemDataList, reached through mpb, rather than from the
 * list passed to Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugSyatemList : InfiniteScrollBase
{
	public List<InfiniteScrollDebugSystemListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;

	#region Initialize

	public void Initialize(List<MenuListItemData> _menuListItemDataList)
	{
		if (listItemPrefab == null)
		{
			return;
		}
		// リストを初期化する。
		ResetListItems();

		// Cell数
		max = _menuListItemDataList.Count;
		// ソートする
		_menuListItemDataList.Sort(new MenuListItemData.Comparer());

		// メニュー作成
		menus = new List<InfiniteScrollDebugSystemListItem.Menu>();
		for (int i = 0; i < max; ++i)
		{
			InfiniteScrollDebugSystemListItem.Menu menu = new InfiniteScrollDebugSystemListItem.Menu(_menuListItemDataList[i]);
			menus.Add(menu);
		}

		// Cell生成
		for (int i = 0; i < max; i++)
		{
			if (i >= menus.Count)
			{
				break;
			}
			var menu = menus[i];
			if (i < table.viewCount)
			{
				SetItem(menu, i);
			}
		}

		// スクロールバーの長さ調整
		offsetHeight = 50;
		SetItemSizeParameter(max);
	}
	#endregion // Initialize

	// UIパネルの生成が終わった際に実行
	public override void Update()
	{
		base.Update();
		if (max < 1)
		{
			return;
		}
		UpdateList();
	}

	#region UpdateList

	public override void UpdateList()
	{
		var nextIdPos = GetIdPos();
		if (beforeIdPos == nextIdPos)
		{
			return;
		}
		beforeIdPos = nextIdPos;
		//現在生成されているリストアイテムを取得
		InfiniteScrollDebugSystemListItem[] itemList = table.GetComponentsInChildren<InfiniteScrollDebugSystemListItem>();

		//表示するリストの数
		int dispCount = (table.viewCount <= itemList.Length ? itemList.Length : mpb.ed.playerParamInfo.getdebugSystemDataList.Count);

		for (int i = (nextIdPos - 1); i < (nextIdPos + dispCount); i++)
		{
			if (i < 0)
			{
				continue;
			}
			// On the first index this bound uses max as Initialize left it; later indexes use the
			// count rebuilt below.
			if (i > (max - 1))
			{
				continue;
			}

			//データが変わった場合は自身の管理もメニューバーの数へと更新する

			max = mpb.ed.playerParamInfo.getdebugSystemDataList.Count;

			// メニュー作成
			menus = new List<InfiniteScrollDebugSystemListItem.Menu>();
			// menus is rebuilt from getdebugSystemDataList for each row that passes the bounds
			// check, so menus[i] follows that list's order.
			for (int j = 0; j < max; ++j)
			{
				InfiniteScrollDebugSystemListItem.Menu newMenu = new InfiniteScrollDebugSystemListItem.Menu(mpb.ed.playerParamInfo.getdebugSystemDataList[j]);
				menus.Add(newMenu);
			}

			var menu = menus[i];
			bool exist = false;
			foreach (var item in itemList)
			{
				if (item.listNo == i)
				{
					exist = true;
				}
			}

			if (exist)
			{
				continue;
			}

			SetItem(menu, i);
		}

		table.totalHeight = (45 + 80) * mpb.ed.playerParamInfo.getdebugSystemDataList.Count;
	}

	private void SetItem(InfiniteScrollDebugSystemListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null)
		{
			return;
		}
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Unlike the other debug lists, x is 0 rather than -30; y steps down from -30 by
		// cellHeight + cellPadiding per row.
		Vector3 objPosition = new Vector3(0, -30f + (_listNo * -(cellHeight + cellPadiding)), 0);
		obj.transform.localPosition = objPosition;
		obj.name = _listNo.ToString();

		InfiniteScrollDebugSystemListItem itemScript = obj.GetComponent<InfiniteScrollDebugSystemListItem>();
		if (itemScript == null || _menu == null)
		{
			DestroyObject(obj);
			return;
		}

		itemScript.listNo = _listNo;
		itemScript.menu = _menu;
		itemScript.mParentTrans = table.transform;
		itemScript.manager = gameObject;
		itemScript.scrollList = this;
		itemScript.UpdateTableItem();

		// リストアイテム情報設定
		itemScript.SetData(_menu.itemData.menuId, mpb.ed.playerParamInfo.getdebugSystemDataList[_listNo].langId, ref debugAPIPageManager);
	}
	#endregion // UpdateList
}

/*
 * Builds and scrolls a debug list of every story stage. Initialize makes one Menu per stage with a
 * "STAGE NN" title and spawns cells for the first table.viewCount rows. Update then calls
 * UpdateList every frame, but that method fills in cells around the scroll position only after
 * GetIdPos changes. Cells get a back reference to this list and the shared DebugAPIPageManager,
 * which their click handler uses to open the mission list.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugStageList : InfiniteScrollBase
{
	public List<InfiniteScrollDebugStageListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;
	public int stageNum;

	#region Initialize

	/// <summary>
	/// Without listItemPrefab, nothing is reset or built. stageNum and max both hold the stage
	/// count, and an empty stage list leaves max at 0 so Update skips UpdateList.
	/// </summary>
	public void Initialize()
	{
		if (listItemPrefab == null)
		{
			return;
		}
		// リストを初期化する。
		ResetListItems();

		// ストーリーステージ
		List<StageData> stageDataList = ed.GetStageDatas(GameConfig.StageCategory.Story);
		// ステージ数
		stageNum = stageDataList.Count;
		max = stageDataList.Count;
		// メニュー作成
		menus = new List<InfiniteScrollDebugStageListItem.Menu>();
		foreach (StageData stageData in stageDataList)
		{
			// publicID 5 yields "STAGE 05", a newline, and then the stage's language text.
			string titleStr = string.Format("STAGE {0:D2}\n{1}"
				, stageData.publicID, ed.GetLanguageData(stageData.langStageNameId));
			MenuListItemData itemData = new MenuListItemData(
				menuId: stageData.publicID,
				langId: stageData.publicID,
				romType: MenuListItemData.RomType.All,
				title: titleStr,
				detailUrl: string.Empty
				);

			InfiniteScrollDebugStageListItem.Menu menu = new InfiniteScrollDebugStageListItem.Menu(itemData);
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

	/// <summary>
	/// The scan starts one row above nextIdPos and runs dispCount + 1 rows. Rows that already own a
	/// cell (matched by listNo) and indexes outside 0..max-1 are skipped, so each row gets at most
	/// one new cell per pass.
	/// </summary>
	public override void UpdateList()
	{
		int nextIdPos = GetIdPos();
		if (beforeIdPos == nextIdPos)
		{
			return;
		}
		beforeIdPos = nextIdPos;
		//現在生成されているリストアイテムを取得
		InfiniteScrollDebugStageListItem[] itemList = table.GetComponentsInChildren<InfiniteScrollDebugStageListItem>();

		//表示するリストの数
		int dispCount = (table.viewCount <= itemList.Length ? itemList.Length : stageNum);

		max = menus.Count;

		for (int i = (nextIdPos - 1); i < (nextIdPos + dispCount); i++)
		{
			if (i < 0)
			{
				continue;
			}
			if (i > (max - 1))
			{
				continue;
			}

			InfiniteScrollDebugStageListItem.Menu menu = menus[i];
			bool exist = false;
			foreach (InfiniteScrollDebugStageListItem item in itemList)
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

		// Each stage counts as 125 units, so 10 stages give a totalHeight of 1250.
		table.totalHeight = (45 + 80) * stageNum;
	}

	private void SetItem(InfiniteScrollDebugStageListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null)
		{
			return;
		}
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Cells are spaced by cellHeight + cellPadiding below y = -30 and named after their row
		// index.
		Vector3 objPosition = new Vector3(-30f, -30 + (_listNo * -(cellHeight + cellPadiding)), 0);
		obj.transform.localPosition = objPosition;
		obj.name = _listNo.ToString();

		InfiniteScrollDebugStageListItem itemScript = obj.GetComponent<InfiniteScrollDebugStageListItem>();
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
		itemScript.SetData(_menu.itemData.menuId, _menu.itemData.langId, ref debugAPIPageManager);
	}
	#endregion // UpdateList


	public void UpdateList(int menuId, int flagId)
	{
		//現在生成されているリストアイテムを取得
		InfiniteScrollDebugStageListItem[] itemList = table.GetComponentsInChildren<InfiniteScrollDebugStageListItem>();
		bool exist = false;
		//表示するリストの中で、指定されたItemを取得
		InfiniteScrollDebugStageListItem item = ArrayExtention.Find(itemList, (i => i.item.menuId == menuId));
	}
}

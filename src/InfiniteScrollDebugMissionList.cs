/*
 * Builds and scrolls a debug list of the missions in one story stage. SetStage stores the stage
 * publicID. Initialize finds that stage, makes one Menu per mission id and spawns cells for the
 * first table.viewCount rows. Each Update then calls UpdateList, which adds missing cells near the
 * scroll position. Every spawned cell gets a back reference to this list and the shared
 * DebugAPIPageManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugMissionList : InfiniteScrollBase
{
	public List<InfiniteScrollDebugMissionListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;
	public int selectedStageId;
	public int missionNum;

	#region Initialize

	/// <summary>
	/// selectedStageId must already be set through SetStage. missionNum and max both become the
	/// mission count, so a stage with no missions leaves max at 0 and Update never calls
	/// UpdateList.
	/// </summary>
	public void Initialize()
	{
		if (listItemPrefab == null)
		{
			return;
		}
		// リストを初期化する。
		ResetListItems();

		// 選択中のステージ
		StageData stageData = ed.GetStageDatas(GameConfig.StageCategory.Story)
			.Find(s => s.publicID == selectedStageId);
		// ミッション数
		max = missionNum = stageData.missionList.Count;
		// メニュー作成
		menus = new List<InfiniteScrollDebugMissionListItem.Menu>();
		foreach (var missionId in stageData.missionList)
		{
			MissionInfo missionInfo = ed.GetMissionInfo(missionId);
			// D2 pads to two digits, so stage 3 and mission 7 give "STAGE 03-07", then a newline
			// and the mission's language text.
			string titleStr = string.Format("STAGE {0:D2}-{1:D2}\n{2}"
				, selectedStageId, missionInfo.publicID, ed.GetLanguageData(missionInfo.langMissionTitleId));
			MenuListItemData itemData = new MenuListItemData(
				menuId: missionInfo.publicID,
				langId: missionInfo.publicID,
				romType: MenuListItemData.RomType.All,
				title: titleStr,
				detailUrl: string.Empty
				);
			InfiniteScrollDebugMissionListItem.Menu menu = new InfiniteScrollDebugMissionListItem.Menu(itemData, missionInfo);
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
			// Only rows below viewCount get cells here; UpdateList creates the rest as the view
			// scrolls.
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
		// This runs only when GetIdPos changes. It scans from one row before nextIdPos through
		// nextIdPos + dispCount - 1 and skips indexes outside 0..max-1 and rows whose listNo
		// already has a cell. For example, nextIdPos 4 with dispCount 6 checks rows 3 to 9.
		int nextIdPos = GetIdPos();
		if (beforeIdPos == nextIdPos)
		{
			return;
		}
		beforeIdPos = nextIdPos;
		//現在生成されているリストアイテムを取得
		InfiniteScrollDebugMissionListItem[] itemList = table.GetComponentsInChildren<InfiniteScrollDebugMissionListItem>();

		//表示するリストの数
		int dispCount = (table.viewCount <= itemList.Length ? itemList.Length : missionNum);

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

			InfiniteScrollDebugMissionListItem.Menu menu = menus[i];
			bool exist = false;
			foreach (InfiniteScrollDebugMissionListItem item in itemList)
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

		// Each row counts as 125 units (45 + 80), so 8 missions give a totalHeight of 1000.
		table.totalHeight = (45 + 80) * missionNum;
	}

	private void SetItem(InfiniteScrollDebugMissionListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null)
		{
			return;
		}
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows step down from y = -30 by cellHeight + cellPadiding each, so with a sum of 100, row
		// 2 would sit at y = -230.
		Vector3 objPosition = new Vector3(-30f, -30 + (_listNo * -(cellHeight + cellPadiding)), 0);
		obj.transform.localPosition = objPosition;
		obj.name = _listNo.ToString();

		InfiniteScrollDebugMissionListItem itemScript = obj.GetComponent<InfiniteScrollDebugMissionListItem>();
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
		InfiniteScrollDebugMissionListItem[] itemList = table.GetComponentsInChildren<InfiniteScrollDebugMissionListItem>();

		//現在生成されているリストアイテムを取得
		bool exist = false;

		//表示するリストの中で、指定されたItemを取得
		InfiniteScrollDebugMissionListItem item = ArrayExtention.Find(itemList, (i => i.item.menuId == menuId));
	}

	public void SetStage(int stageId)
	{
		selectedStageId = stageId;
	}
}

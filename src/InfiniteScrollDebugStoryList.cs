/*
 * Builds the debug list of story events attached to one mission. SetMission stores the mission,
 * and Initialize turns each of its prologue, talk and epilogue event ids that is above zero into a
 * row. Update keeps calling UpdateList to add cells near the scroll position. Each row's Menu
 * carries its event id in storyId, which the cell passes on when clicked.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugStoryList : InfiniteScrollBase
{
	public List<InfiniteScrollDebugStoryListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;
	public MissionInfo selectedMissionInfo;
	public int storyNum;

	/// <summary>
	/// Pairs a fixed row label with the event id that is shown and stored for that row.
	/// </summary>
	private class ListData
	{
		public string text;
		public uint dataId;

		public ListData(string text, uint dataId)
		{
			this.text = text;
			this.dataId = dataId;
		}
	}

	#region Initialize

	/// <summary>
	/// selectedMissionInfo must be set through SetMission first, since it is read without a null
	/// check. Event ids of zero or below are left out, so a mission with only an epilogue gives one
	/// row and storyNum 1. With no events, max is 0 and Update does nothing more.
	/// </summary>
	public void Initialize()
	{
		if (listItemPrefab == null)
		{
			return;
		}
		// リストを初期化する。
		ResetListItems();

		storyNum = 0;
		List<ListData> listDatas = new List<ListData>();
		if (selectedMissionInfo.prologueEventId > 0)
		{
			listDatas.Add(new ListData("バトル開始前", (uint)selectedMissionInfo.prologueEventId));
			storyNum += 1;
		}
		if (selectedMissionInfo.talkEventId > 0)
		{
			listDatas.Add(new ListData("ボスバトル前", (uint)selectedMissionInfo.talkEventId));
			storyNum += 1;
		}
		if (selectedMissionInfo.epilogueEventId > 0)
		{
			listDatas.Add(new ListData("バトル終了後", (uint)selectedMissionInfo.epilogueEventId));
			storyNum += 1;
		}

		// ストーリー数
		max = storyNum;
		// メニュー作成
		menus = new List<InfiniteScrollDebugStoryListItem.Menu>();
		int i = 0;
		foreach (var data in listDatas)
		{
			// The title is the label, a newline, then "～ID: ", the id and "…", so id 1201 gives
			// "～ID: 1201…" on the second line.
			string langIdStr = "ID: " + data.dataId;
			string titleStr = data.text + "\n～" + langIdStr + "…";
			MenuListItemData itemData = new MenuListItemData(
				menuId: i,
				langId: i,
				romType: MenuListItemData.RomType.All,
				title: titleStr,
				detailUrl: string.Empty
				);
			InfiniteScrollDebugStoryListItem.Menu menu = new InfiniteScrollDebugStoryListItem.Menu(itemData);
			menu.storyId = data.dataId;
			menus.Add(menu);
			i++;
		}

		// Cell生成
		for (i = 0; i < max; i++)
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
		InfiniteScrollDebugStoryListItem[] itemList = table.GetComponentsInChildren<InfiniteScrollDebugStoryListItem>();

		//表示するリストの数
		int dispCount = (table.viewCount <= itemList.Length ? itemList.Length : storyNum);

		max = menus.Count;

		for (int i = nextIdPos - 1; i < (nextIdPos + dispCount); i++)
		{
			if (i < 0)
			{
				continue;
			}
			if (i > (max - 1))
			{
				continue;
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

		// At most three rows exist, so totalHeight is at most 375 (125 per row).
		table.totalHeight = (45 + 80) * storyNum;
	}

	private void SetItem(InfiniteScrollDebugStoryListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null)
		{
			return;
		}
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		Vector3 objPosition = new Vector3(-30f, -30 + (_listNo * -(cellHeight + cellPadiding)), 0);
		obj.transform.localPosition = objPosition;
		obj.name = _listNo.ToString();

		InfiniteScrollDebugStoryListItem itemScript = obj.GetComponent<InfiniteScrollDebugStoryListItem>();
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
		InfiniteScrollDebugStoryListItem[] itemList = table.GetComponentsInChildren<InfiniteScrollDebugStoryListItem>();

		//現在生成されているリストアイテムを取得
		bool exist = false;

		//表示するリストの中で、指定されたItemを取得
		InfiniteScrollDebugStoryListItem item = ArrayExtention.Find(itemList, (i => i.item.menuId == menuId));
	}

	public void SetMission(MissionInfo missionInfo)
	{
		selectedMissionInfo = missionInfo;
	}
}

/*
 * Builds the stage list used to pick missions by stage. Initialize gathers Story and StoryHard
 * stage data and records every stage id in selectedStages as unchecked, but it makes list rows
 * only for Story stages. Rows are created lazily, as in the other lists. When a check box is
 * clicked, UpdateCheckList changes the start and end flags of the rows currently on screen
 * relative to the clicked row. It then copies each row's flags into selectedStages and enables the
 * OK button only when at least one flag is set.
 */
using System.Collections.Generic;

public class InfiniteScrollDebugMissionCheckList : InfiniteScrollBase
{
	public List<InfiniteScrollDebugMissionCheckListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;
	/// <summary>
	/// Keyed by stage id; hard stage ids stay false unless a row's flags report them.
	/// </summary>
	public Dictionary <int, bool> selectedStages;
	public int stageNum;

	public void Initialize ()
	{
		if (listItemPrefab == null) return;

		ResetListItems(true);

		// A stage id present in both categories would make Add throw, so ids must be unique across
		// the two lists.
		var stories = ed.GetStageDatas(GameConfig.StageCategory.Story);
		var hards = ed.GetStageDatas(GameConfig.StageCategory.StoryHard);
		// stageNum counts only Story stages; it sets both the row window fallback and the list
		// height.
		stageNum = stories.Count;
		selectedStages = new Dictionary<int, bool>();
		foreach (var stageData in stories)
		{
			selectedStages.Add(stageData.id, false);
		}

		foreach (var stageData in hards)
		{
			selectedStages.Add(stageData.id, false);
		}
		max = stories.Count;

		menus = new List<InfiniteScrollDebugMissionCheckListItem.Menu>();

		foreach (var stageData in stories)
		{
			// D2 pads the id to two digits; publicID 7 gives "STAGE 07" followed by the stage
			// name.
			var title = string.Format("STAGE {0:D2} {1}", stageData.publicID, ed.GetLanguageData(stageData.langStageNameId));
			// publicID is passed as both leading arguments, and the formatted title is the text
			// later shown on the row.
			MenuListItemData itemData = new MenuListItemData(stageData.publicID, stageData.publicID, MenuListItemData.RomType.All, title, string.Empty);

			InfiniteScrollDebugMissionCheckListItem.Menu menu = new InfiniteScrollDebugMissionCheckListItem.Menu(itemData);
			menus.Add(menu);
		}

		for (int i = 0; i < max; i++)
		{
			if (i >= menus.Count) break;

			InfiniteScrollDebugMissionCheckListItem.Menu menu = menus[i];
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

		var items = table.GetComponentsInChildren<InfiniteScrollDebugMissionCheckListItem>();
		// When there are fewer rows than viewCount, the window falls back to the full Story stage
		// count.
		int _viewCount = table.viewCount <= items.Length ? items.Length : stageNum;
		// Unlike the other lists, menus is not rebuilt here; rows come from what Initialize
		// cached.
		max = menus.Count;

		for (int i = pos - 1; i < pos + _viewCount; i++)
		{
			if (i < 0) continue;
			if (i > max - 1) continue;

			var data = menus[i];

			bool exist = false;
			foreach (var item in items)
			{
				if (item.listNo == i) exist = true;
			}
			if (exist) continue;

			SetItem(data, i);
		}

		// Only Story stages count toward the height; for example, 20 stages give 2500.
		table.totalHeight = 125 * stageNum;
	}

	private void SetItem(InfiniteScrollDebugMissionCheckListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null) return;

		/** アイテム生成 */
		UnityEngine.GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);

		/** 位置調整 */
		float listItemMargin = 30.0f;
		item.transform.localPosition = new UnityEngine.Vector3(0.0f, -listItemMargin + (_listNo * -(cellHeight + cellPadiding)), 0.0f);
		item.name = _listNo.ToString();

		/** リストアイテムパラメータの設定 */
		var listItem = item.GetComponent<InfiniteScrollDebugMissionCheckListItem>();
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

		// Here the title comes from the cached item data itself, so no lookup into another list is
		// needed.
		listItem.SetData(_menu.itemData.menuId, _menu.itemData.langId, ref debugAPIPageManager);
	}

	/// <summary>
	/// 選択中のステージID判定結果の更新
	/// </summary>
	public void UpdateCheckList(int menuId, int flagId)
	{
		var items = table.GetComponentsInChildren<InfiniteScrollDebugMissionCheckListItem>();
		var isExistChecked = false;
		// The clicked row is found among the rows currently shown, by the menu id on its child
		// item.
		var clickedItem = items.Find(i => i.item.menuId == menuId);
		// Example with rows 1 to 5 and row 3 clicked with flagId 0: rows 1 and 2 set flag 0, rows
		// 4 and 5 clear it, and row 3 is left as it is.
		foreach (var item in items)
		{
			// 開始ステージ判定
			if (flagId == 0 || flagId == 2)
			{
				if (item.item.menuId < clickedItem.item.menuId)
				{
					item.item.SetCheckFlagAt(0, true);
				}
				else if(item.item.menuId > clickedItem.item.menuId)
				{
					item.item.SetCheckFlagAt(0, false);
				}
			}

			// 終了ステージ判定
			if (flagId == 1 || flagId == 2)
			{
				if (item.item.menuId < clickedItem.item.menuId)
				{
					item.item.SetCheckFlagAt(1, true);
				}
				else if (item.item.menuId > clickedItem.item.menuId)
				{
					item.item.SetCheckFlagAt(1, false);
				}
			}

			// An end flag cannot stay set without a start flag, so clearing flag 0 also clears
			// flag 1.
			if (!item.item.GetCheckFlagAt(0))
			{
				item.item.SetCheckFlagAt(1, false);
			}
		}

		// Only rows that currently exist report flags; stages without a row keep their earlier
		// value in selectedStages.
		foreach (var item in items)
		{
			var checkFlags = item.GetStageCheckFlags();
			foreach (var kv in checkFlags)
			{
				selectedStages[kv.Key] = kv.Value;
				if (kv.Value)
				{
					isExistChecked = true;
				}
			}
		}
		// The OK button is enabled exactly when some reported flag is true.
		debugAPIPageManager.dataPageModMissionIndividual.SetOkButton(isExistChecked);
	}
}

/*
 * A mission-list cell that wraps a UnitMenuListItem built from menuPrefab in Awake. SetData fills
 * its label, and a click hands the cell's MissionInfo to the story-select page's list before
 * transiting to that page.
 */
using System.Linq;
using UnityEngine;

public class InfiniteScrollDebugMissionListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	public const string CHECKBOX_ICON_ON = "common_btn_check_on";
	public const string CHECKBOX_ICON_OFF = "common_btn_check_off";
	public DebugAPIPageManager debugAPIPageManager;

	private Transform m_transform;
	public InfiniteScrollDebugMissionList scrollList;
	public GameObject menuPrefab;
	public Menu menu;

	public UnitMenuListItem item;

	[System.Serializable]
	public class Menu
	{
		public MenuListItemData itemData;
		public MissionInfo missionInfo;

		public Menu(MenuListItemData _itemData, MissionInfo _missionInfo)
		{
			itemData = _itemData;
			missionInfo = _missionInfo;
		}
	}

	#region Awake Start Update

	public override void Awake()
	{
		base.Awake();
		m_transform = transform;

		GameObject obj = Instantiate(menuPrefab);
		Transform objTransform = obj.transform;
		objTransform.parent = m_transform;
		objTransform.localScale = Vector3.one;
		objTransform.localPosition = Vector3.zero;

		item = obj.GetComponent<UnitMenuListItem>();
	}

	public void SetData(int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager)
	{
		//リストアイテム情報設定
		item.DebugListSetData(_menuId, _title);

		// GetLineCount counts newlines plus one, so "A\nB" gives 2. Any title with a line break
		// gets a label height of 70, and single-line titles keep the prefab's height.
		int n = GetLineCount(_title);
		if (n > 1)
		{
			item.name.height = 70;
		}

		debugAPIPageManager = _debugAPIPageManager;
	}

	int GetLineCount(string str)
	{
		return str.Count(c => c == '\n') + 1;
	}

	public override void Update()
	{
		base.Update();

	}

	public void OnClickMission()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// SetMission stores the mission that InfiniteScrollDebugStoryList.Initialize reads as
		// selectedMissionInfo.
		debugAPIPageManager.dataPageStoryDemoStorySelect.list.SetMission(menu.missionInfo);
		sm.TransitTo(TransitMode.Debug_StoryDemoStorySelect);
	}

	#endregion // Awake Start Update
}

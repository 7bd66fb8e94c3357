/*
 * A stage-list cell that wraps a UnitMenuListItem created from menuPrefab in Awake. Its click
 * handler picks the stage and moves to the mission-select page.
 */
using System.Linq;
using UnityEngine;

public class InfiniteScrollDebugStageListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	public const string CHECKBOX_ICON_ON = "common_btn_check_on";
	public const string CHECKBOX_ICON_OFF = "common_btn_check_off";
	public DebugAPIPageManager debugAPIPageManager;

	private Transform m_transform;
	public InfiniteScrollDebugStageList scrollList;
	public GameObject menuPrefab;
	public Menu menu;

	public UnitMenuListItem item;

	[System.Serializable]
	public class Menu
	{
		public MenuListItemData itemData;

		public Menu(MenuListItemData _itemData)
		{
			itemData = _itemData;
		}
	}

	#region Awake Start Update

	/// <summary>
	/// Setting parent keeps the world position, so scale and local position are reset to put the
	/// child at this cell's origin. item stays null until this runs.
	/// </summary>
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

	public void OnClickStage(int _listNo)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// The stage id is _listNo plus one, so _listNo 0 becomes stage id 1.
		// InfiniteScrollDebugMissionList matches this value against the story stages' publicID.
		debugAPIPageManager.dataPageStoryDemoMissionSelect.list.SetStage(_listNo + 1);
		sm.TransitTo(TransitMode.Debug_StoryDemoMissionSelect);
	}

	#endregion // Awake Start Update
}

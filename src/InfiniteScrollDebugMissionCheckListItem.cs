/*
 * A debug list cell that wraps one DebugCheckListItem. Awake builds that child from menuPrefab,
 * and SetData fills it and registers the owning list's UpdateCheckList as its change callback.
 * GetStageCheckFlags turns the child's two check flags into a map keyed by the normal and hard
 * stage ids that share the menu's publicID.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollDebugMissionCheckListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	public const string CHECKBOX_ICON_ON = "common_btn_check_on";
	public const string CHECKBOX_ICON_OFF = "common_btn_check_off";

	public DebugAPIPageManager debugAPIPageManager;

	[System.Serializable]
	public class Menu
	{
		public MenuListItemData itemData;

		public Menu( MenuListItemData _itemData)
		{
			itemData = _itemData;
		}
	}

	private Transform m_transform;
	public InfiniteScrollDebugMissionCheckList scrollList;
	public GameObject menuPrefab;
	public Menu menu;

	public DebugCheckListItem item;

	#region Awake Start Update

	/// <summary>
	/// Awake must run before SetData or GetStageCheckFlags, since both use item. Setting parent
	/// keeps the world position, so scale and local position are reset afterwards to seat the child
	/// at this cell's origin.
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
		item = obj.GetComponent<DebugCheckListItem>();
	}

	/// <summary>
	/// scrollList must be assigned before this call, because its UpdateCheckList is handed to the
	/// child as the callback.
	/// </summary>
	public void SetData(int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager)
	{
		//リストアイテム情報設定
		item.DebugListSetData(_menuId, _title);
		item.SetUpdateCallback(scrollList.UpdateCheckList);
		debugAPIPageManager = _debugAPIPageManager;
	}
	public override void Update()
	{
		base.Update();

	}

	/// <summary>
	/// flags[0] is stored under the Story stage id and flags[1] under the StoryHard stage id. If
	/// both lookups give the same id, Dictionary.Add throws on the duplicate key.
	/// </summary>
	public Dictionary<int, bool> GetStageCheckFlags()
	{
		Dictionary<int, bool> dic = new Dictionary<int, bool>();
		//メインステージのみ
		int publicID = menu.itemData.menuId;
		int storyID = ed.GetStageDatas(GameConfig.StageCategory.Story)
			.Find(s => s.publicID == publicID).id;
		int hardID = ed.GetStageDatas(GameConfig.StageCategory.StoryHard)
			.Find(s => s.publicID == publicID).id;

		bool[] flags = item.GetCheckFlags();
		dic.Add(storyID, flags[0]);
		dic.Add(hardID, flags[1]);
		return dic;
	}

	public void OnClickMission(int _listNo)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		item.SwitchAll();
	}

	#endregion // Awake Start Update
}

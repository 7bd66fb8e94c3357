/*
 * A story-event cell. Awake builds a UnitMenuListItem child from menuPrefab, SetData fills it, and
 * a click plays the select sound and calls PlayStoryDemo with the Menu's storyId.
 */
using System.Linq;
using UnityEngine;

public class InfiniteScrollDebugStoryListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	public const string CHECKBOX_ICON_ON = "common_btn_check_on";
	public const string CHECKBOX_ICON_OFF = "common_btn_check_off";
	public DebugAPIPageManager debugAPIPageManager;

	private Transform m_transform;
	public InfiniteScrollDebugStoryList scrollList;
	public GameObject menuPrefab;
	public Menu menu;

	public UnitMenuListItem item;

	// メニュー情報
	[System.Serializable]
	public class Menu
	{
		public MenuListItemData itemData;
		/// <summary>
		/// The event id is set by InfiniteScrollDebugStoryList after construction, because the
		/// constructor takes only itemData.
		/// </summary>
		public uint storyId;

		public Menu(MenuListItemData _itemData)
		{
			itemData = _itemData;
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

		// One or more '\n' characters, meaning two or more lines, raise the label height to 70.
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

	public void OnClickStory()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// debugAPIPageManager is assigned only in SetData, so this handler needs SetData to have
		// run.
		debugAPIPageManager.PlayStoryDemo(menu.storyId);
	}

	#endregion // Awake Start Update
}

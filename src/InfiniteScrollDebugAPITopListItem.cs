/*
 * Defines one row of the debug API menu list. Awake instantiates menuPrefab as a child at the
 * origin with unit scale and keeps its UnitMenuListItem. SetData forwards the menu id and title to
 * that child and stores the page manager. A click clears the character selection, plays the select
 * sound and, based on the menu id, calls one of eight handlers on the manager.
 */
using System;
using UnityEngine;

/// <summary>
/// リストアイテムクラス
/// </summary>
public class InfiniteScrollDebugAPITopListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140;
	public DebugAPIPageManager debugAPIPageManager;

	private Transform m_transform;

	/// <summary>
	/// リストスクロールの参照
	/// </summary>
	public InfiniteScrollDebugAPITopList scrollList;

	/// <summary>
	/// メニュープレハブ
	/// </summary>
	public GameObject menuPrefab;

	/// <summary>
	/// アイテムのプロパティ
	/// </summary>
	public Menu menu;

	[Serializable]
	public class Menu
	{
		public MenuListItemData itemData;

		public Menu (MenuListItemData _itemData) { itemData = _itemData; }
	}

	public UnitMenuListItem item;

	public override void Awake()
	{
		base.Awake();

		m_transform = transform;
		// menuPrefab must be assigned before Awake runs; if the prefab lacks a UnitMenuListItem,
		// item stays null and SetData fails.
		GameObject obj = Instantiate(menuPrefab);
		Transform objTransform = obj.transform;
		objTransform.parent = m_transform;
		objTransform.localScale = Vector3.one;
		objTransform.localPosition = Vector3.zero;

		item = obj.GetComponent<UnitMenuListItem>();
	}

	/// <summary>
	/// SetData relies on item, which is set in Awake, so it can only be called after the row has
	/// awakened.
	/// </summary>
	public void SetData(int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager)
	{
		item.DebugListSetData(_menuId, _title);
		// ref only lets the caller's field be read here; the row keeps its own reference to the
		// same manager.
		debugAPIPageManager = _debugAPIPageManager;
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClickSelectDebugAPITopMenu(int _menuId)
	{
		ed.ClearAllSelectCharaData();
		ed.ClearSelectCharaData();
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// Any id outside 0 to 7 still clears the selection and plays the sound but calls no
		// handler.
		switch (_menuId)
		{
			case 0: debugAPIPageManager.OnClickFriendAPI(); break;
			case 1: debugAPIPageManager.OnClickPlayerAPI(); break;
			case 2: debugAPIPageManager.OnClickCharaAPI(); break;
			case 3: debugAPIPageManager.OnClickMissionAPI(); break;
			case 4: debugAPIPageManager.OnClickPvPAPI(); break;
			case 5: debugAPIPageManager.OnClickNinkaiAPI(); break;
			case 6: debugAPIPageManager.OnClickSystemAPI(); break;
			case 7: debugAPIPageManager.OnClickGashaAPI(); break;
		}
	}
}

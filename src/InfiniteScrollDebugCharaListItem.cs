/*
 * Defines one row of the debug character-tool list. In Awake, the row creates a child from
 * menuPrefab at the origin and with unit scale, and keeps that child's UnitMenuListItem. SetData
 * passes the menu id and title on to that child and keeps the page manager. On a click, the row
 * clears both kinds of character selection, plays the select sound and calls the manager handler
 * that matches the menu id.
 */
using System;
using UnityEngine;

/// <summary>
/// リストアイテムクラス
/// </summary>
public class InfiniteScrollDebugCharaListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140;
	public DebugAPIPageManager debugAPIPageManager;

	private Transform m_transform;

	/// <summary>
	/// リストスクロールの参照
	/// </summary>
	public InfiniteScrollDebugCharaList scrollList;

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
		// The child is created during Awake, so menuPrefab has to be set on the prefab beforehand.
		GameObject obj = Instantiate(menuPrefab);
		Transform objTransform = obj.transform;
		objTransform.parent = m_transform;
		objTransform.localScale = Vector3.one;
		objTransform.localPosition = Vector3.zero;

		item = obj.GetComponent<UnitMenuListItem>();
	}

	/// <summary>
	/// item exists only after Awake, so this call must come after the row is instantiated.
	/// </summary>
	public void SetData(int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager)
	{
		item.DebugListSetData(_menuId, _title);
		// The manager reference is what the click handler later relies on; a null manager fails on
		// click.
		debugAPIPageManager = _debugAPIPageManager;
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClickSelectDebugCharaMenu(int _menuId)
	{
		ed.ClearAllSelectCharaData();
		ed.ClearSelectCharaData();
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// Ids without a case still run the clearing and the sound above.
		switch (_menuId)
		{
			case 0: debugAPIPageManager.OnClickAddChara(); break;               // 親ガチャキャラ入手
			case 1: debugAPIPageManager.OnClickAddExLimitChara(); break;        // EX限定キャラ入手
			case 2: debugAPIPageManager.OnClickAddCharaAll(); break;            // キャラ全部入手
			case 3: debugAPIPageManager.OnClickAddCharaAllOnMaxValue(); break;  // 全キャラ最強ステ入手
			case 4: debugAPIPageManager.OnClickAddCharaTokkou(); break;         // 全キャラ特訓カンスト入手
			case 5: debugAPIPageManager.OnClickSellCharaList(); break;          // 親売却禁止キャラ以外全キャラ売却
			case 6: debugAPIPageManager.OnClickModChara(); break;               // キャラ改造
			case 7: debugAPIPageManager.OnClickModCharaBook(); break;           // キャラ図鑑改造
		}
	}
}

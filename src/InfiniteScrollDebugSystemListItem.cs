/*
 * A cell of the debug system menu. Awake creates a UnitMenuListItem child from menuPrefab, and
 * SetData writes its id and text and keeps the DebugAPIPageManager reference.
 * OnClickSelectDebugSystemMenu maps a menu id onto one DebugAPIPageManager handler. MenuId exposes
 * the id of the attached Menu, or the row index when no Menu is set.
 */
using UnityEngine;
using PlayerParamInfo;

public class InfiniteScrollDebugSystemListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;

	public DebugAPIPageManager debugAPIPageManager;

	private Transform m_transform;
	public InfiniteScrollDebugSyatemList scrollList;
	public GameObject menuPrefab;
	public Menu menu;

	public UnitMenuListItem item;

	/// <summary>
	/// Falls back to listNo while menu is null, for example before SetItem assigns it; otherwise it
	/// returns itemData.menuId.
	/// </summary>
	public int MenuId
	{
		get
		{
			return (menu == null ? listNo : menu.itemData.menuId);
		}
	}

	[System.Serializable]
	public class Menu
	{
		public MenuListItemData itemData;

		public Menu( MenuListItemData _itemData)
		{
			itemData = _itemData;
		}
	}
	#region Awake Start Update

	/// <summary>
	/// item stays null until this runs, and SetData dereferences it. The child's scale and local
	/// position are reset after reparenting because setting parent keeps the world-space placement.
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

		debugAPIPageManager = _debugAPIPageManager;
	}

	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Both clear calls on ed run first on every click, even when _menuId matches no case.
	/// </summary>
	public void OnClickSelectDebugSystemMenu(int _menuId)
	{
		ed.ClearAllSelectCharaData();
		ed.ClearSelectCharaData();

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// _menuId is cast to TutoOnlyFunction, and each case calls exactly one DebugAPIPageManager
		// method. A value outside the listed cases falls through with only the clears and the
		// sound done.
		switch((DebugAPIDefinePlayerParamInfo.TutoOnlyFunction)_menuId)
		{
			// debugAPIPageManager must have been set by SetData, since every case dereferences it.
			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.DelPlayerDelPlayer:
				debugAPIPageManager.OnClickDelplayer();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.AddBoxInfo:
				debugAPIPageManager.OnClickAddBox();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetTutorial:
				debugAPIPageManager.OnClickModTutorial();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.LoginBonusCount:
				debugAPIPageManager.OnClickModLoginCount();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetDescriptionData:
				debugAPIPageManager.OnClickResetDescriptionData();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetBeginnerAchievementData:
				debugAPIPageManager.OnClickResetBeginnerAchievementData();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetStartAchievementRankData:
				debugAPIPageManager.OnClickResetStartAchievementRankData();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetRuleViewData:
				debugAPIPageManager.OnClickResetRuleViewData();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.eventStoryDemoClear:
				debugAPIPageManager.OnClickEventStoryDemoClear();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetNewsData:
				debugAPIPageManager.OnClickResetNewsData();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetPurchaseAPIDebugMODEOn:
				debugAPIPageManager.OnClickResetPurchaseAPIDebugModeON();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetPurchaseAPIDebugMOSEOff:
				debugAPIPageManager.OnClickResetPurchaseAPIDebugModeOFF();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetBeginnerSignScrollStageId:
				debugAPIPageManager.OnClickResetBeginnerSignScrollStageId();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetGDPRLastAgreement:
				debugAPIPageManager.OnClickResetGDPRLastAgreement();
				break;

			case DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetSawAchievement:
				debugAPIPageManager.OnClickResetSawAchievement();
				break;
		}



	}


	#endregion // Awake Start Update
}

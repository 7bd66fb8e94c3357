/*
 * Builds the debug API scene once SceneManager has initialized: one page per TransitMode, list
 * pages that rebuild their scroll list each time they start, and plain pages for the groups
 * without a list. Click handlers either ask SceneManager to transit to a mode, or send a request
 * through ApiServer.Send. Character calls go with an empty parameter dictionary, system functions
 * go with the enum value under "function", and the mission individual change goes with the checked
 * stages keyed by their key's string form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerParamInfo;

/// <summary>
/// デバッグAPIシーン: APIグループごとのページと、ストーリーデモ、ミッション個別改造のページ。
/// キャラとシステムの操作はデバッグAPIをサーバーへ送る
/// </summary>
public class DebugAPIPageManager : ManagerPageBase
{
	public InfiniteScrollDebugAPITopList apiTopList;
	public InfiniteScrollDebugCharaList charaList;
	public InfiniteScrollDebugSyatemList systemList;
	public InfiniteScrollDebugStageList stageList;
	public InfiniteScrollDebugMissionList missionList;
	public InfiniteScrollDebugStoryList storyList;
	public InfiniteScrollDebugMissionCheckList missionCheckList;
	public GameObject okButton;

	// リストのないAPIグループのページ
	public Transform rootPageFriendAPI;
	public Transform rootPagePlayerAPI;
	public Transform rootPageMissionAPI;
	public Transform rootPagePvPAPI;
	public Transform rootPageNinkaiAPI;
	public Transform rootPageGashaAPI;

	public DataPageList<InfiniteScrollDebugMissionList> dataPageStoryDemoMissionSelect;
	public DataPageList<InfiniteScrollDebugStoryList> dataPageStoryDemoStorySelect;
	public DataPageModMissionIndividual dataPageModMissionIndividual;

	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneDebugAPI);
	}

	private IEnumerator Start()
	{
		// Page setup waits frame by frame until SceneManager.isInitialize is true, which is why
		// Start is a coroutine.
		while (!SceneManager.isInitialize)
		{
			yield return null;
		}

		// Each list page gets a lambda that fills the list: the three API lists take their item
		// lists from playerParamInfo, and the others initialize without data.
		this.pages.AddPage(new DataPageList<InfiniteScrollDebugAPITopList>(this, apiTopList, TransitMode.Debug_APITop, list => list.Initialize(ed.playerParamInfo.getdebugAPITopDataList)));
		this.pages.AddPage(new DataPageList<InfiniteScrollDebugCharaList>(this, charaList, TransitMode.Debug_CharaAPI, list => list.Initialize(ed.playerParamInfo.getdebugCharaDataList)));
		this.pages.AddPage(new DataPageList<InfiniteScrollDebugSyatemList>(this, systemList, TransitMode.Debug_SystemAPI, list => list.Initialize(ed.playerParamInfo.getdebugSystemDataList)));
		this.pages.AddPage(new DataPageList<InfiniteScrollDebugStageList>(this, stageList, TransitMode.Debug_StoryDemoStageSelect, list => list.Initialize()));
		// These three pages are also kept in fields so they can be reached after creation.
		this.pages.AddPage(this.dataPageStoryDemoMissionSelect = new DataPageList<InfiniteScrollDebugMissionList>(this, missionList, TransitMode.Debug_StoryDemoMissionSelect, list => list.Initialize()));
		this.pages.AddPage(this.dataPageStoryDemoStorySelect = new DataPageList<InfiniteScrollDebugStoryList>(this, storyList, TransitMode.Debug_StoryDemoStorySelect, list => list.Initialize()));
		this.pages.AddPage(this.dataPageModMissionIndividual = new DataPageModMissionIndividual(this, missionCheckList, okButton));
		this.pages.AddPage(new DataPage(this, rootPageFriendAPI, TransitMode.Debug_FriendAPI));
		this.pages.AddPage(new DataPage(this, rootPagePlayerAPI, TransitMode.Debug_PlayerAPI));
		this.pages.AddPage(new DataPage(this, rootPageMissionAPI, TransitMode.Debug_MissionAPI));
		this.pages.AddPage(new DataPage(this, rootPagePvPAPI, TransitMode.Debug_PvPAPI));
		this.pages.AddPage(new DataPage(this, rootPageNinkaiAPI, TransitMode.Debug_NinkaiAPI));
		this.pages.AddPage(new DataPage(this, rootPageGashaAPI, TransitMode.Debug_GashaAPI));

		// Opens the API top page only after every page is registered, then marks the manager
		// ready.
		this.TransitPage(TransitMode.Debug_APITop);
		this.isReady = true;
	}

	/// <summary>
	/// ストーリーを再生する
	/// </summary>
	public void PlayStoryDemo(uint storyId)
	{
		SingleObject<StoryManager>.instance.StartStory(storyId);
	}

	#region APIトップ
	/// <summary>
	/// Each handler only asks SceneManager to transit; the page built with that mode is the one
	/// whose isOnTransitMode returns true for it.
	/// </summary>
	public void OnClickFriendAPI() { SceneManager.instance.TransitTo(TransitMode.Debug_FriendAPI); }
	public void OnClickPlayerAPI() { SceneManager.instance.TransitTo(TransitMode.Debug_PlayerAPI); }
	public void OnClickCharaAPI() { SceneManager.instance.TransitTo(TransitMode.Debug_CharaAPI); }
	public void OnClickMissionAPI() { SceneManager.instance.TransitTo(TransitMode.Debug_MissionAPI); }
	public void OnClickPvPAPI() { SceneManager.instance.TransitTo(TransitMode.Debug_PvPAPI); }
	public void OnClickNinkaiAPI() { SceneManager.instance.TransitTo(TransitMode.Debug_NinkaiAPI); }
	public void OnClickSystemAPI() { SceneManager.instance.TransitTo(TransitMode.Debug_SystemAPI); }
	public void OnClickGashaAPI() { SceneManager.instance.TransitTo(TransitMode.Debug_GashaAPI); }
	#endregion

	#region ミッションAPI
	/// <summary>
	/// Starts the story demo flow at stage selection.
	/// </summary>
	public void OnClickStoryDemo() { SceneManager.instance.TransitTo(TransitMode.Debug_StoryDemoStageSelect); }
	public void OnClickModMissionIndividual() { SceneManager.instance.TransitTo(TransitMode.Debug_ModMissionIndividual); }

	/// <summary>
	/// チェックしたステージ (開始と終了) をミッション個別改造として送る
	/// </summary>
	public void OnClickModMissionIndividualOk()
	{
		// Builds a fresh dictionary on each click: keys become strings through ToString and values
		// pass unchanged. An empty selection still sends the request, with no entries.
		var param = new Dictionary<string, object>();
		foreach (var kv in missionCheckList.selectedStages)
		{
			param.Add(kv.Key.ToString(), kv.Value);
		}
		ApiServer.Send("ModMissionIndividual", param);
	}
	#endregion

	#region キャラAPI
	/// <summary>
	/// Each character API is sent by name with an empty parameter dictionary.
	/// </summary>
	public void OnClickAddChara() { SendDebugAPI("AddChara"); }
	public void OnClickAddExLimitChara() { SendDebugAPI("AddExLimitChara"); }
	public void OnClickAddCharaAll() { SendDebugAPI("AddCharaAll"); }
	public void OnClickAddCharaAllOnMaxValue() { SendDebugAPI("AddCharaAllOnMaxValue"); }
	public void OnClickAddCharaTokkou() { SendDebugAPI("AddCharaTokkou"); }
	public void OnClickSellCharaList() { SendDebugAPI("SellCharaList"); }
	public void OnClickModChara() { SendDebugAPI("ModChara"); }
	public void OnClickModCharaBook() { SendDebugAPI("ModCharaBook"); }
	#endregion

	#region システムAPI
	/// <summary>
	/// Each system handler maps one button to one TutoOnlyFunction member. Some member names differ
	/// from the handler names, so check the member rather than the method name.
	/// </summary>
	public void OnClickDelplayer() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.DelPlayerDelPlayer); }
	public void OnClickAddBox() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.AddBoxInfo); }
	public void OnClickModTutorial() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetTutorial); }
	public void OnClickModLoginCount() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.LoginBonusCount); }
	public void OnClickResetDescriptionData() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetDescriptionData); }
	public void OnClickResetBeginnerAchievementData() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetBeginnerAchievementData); }
	public void OnClickResetStartAchievementRankData() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetStartAchievementRankData); }
	public void OnClickResetRuleViewData() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetRuleViewData); }
	public void OnClickEventStoryDemoClear() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.eventStoryDemoClear); }
	public void OnClickResetNewsData() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetNewsData); }
	public void OnClickResetPurchaseAPIDebugModeON() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetPurchaseAPIDebugMODEOn); }
	public void OnClickResetPurchaseAPIDebugModeOFF() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetPurchaseAPIDebugMOSEOff); }
	public void OnClickResetBeginnerSignScrollStageId() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetBeginnerSignScrollStageId); }
	public void OnClickResetGDPRLastAgreement() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetGDPRLastAgreement); }
	public void OnClickResetSawAchievement() { SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetSawAchievement); }
	#endregion

	private void SendDebugAPI(string api)
	{
		// A new empty dictionary is made for each call, so nothing carries over between requests.
		ApiServer.Send(api, new Dictionary<string, object>());
	}

	/// <summary>
	/// システムの機能は機能名のAPIで送る
	/// </summary>
	private void SendTutoOnlyFunction(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction function)
	{
		// The API name is the member's name and "function" holds its integer: ResetTutorial is
		// sent as API ResetTutorial with function 2.
		ApiServer.Send(function.ToString(), new Dictionary<string, object> { { "function", (int)function } });
	}

	#region PageBasePartClass

	// ===============================================
	/// <summary>
	/// 一つの遷移モードで開くページ
	/// </summary>
	public class DataPage : PageBase
	{
		/// <summary>
		/// Fixed at construction, so one page answers one mode.
		/// </summary>
		private TransitMode mode;

		public DataPage(ManagerPageBase mpb, Transform root, TransitMode mode) : base(mpb, root)
		{
			this.mode = mode;
		}

		/// <summary>
		/// Matching is plain equality, so two pages registered with the same mode would both match
		/// it.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == mode;
		}
	}

	// ===============================================
	/// <summary>
	/// リストのページ: 開くたびにリストを作り直す
	/// </summary>
	public class DataPageList<T> : DataPage where T : InfiniteScrollBase
	{
		public T list;
		/// <summary>
		/// The base-constructor call reads list.transform, so a null list fails when the page is
		/// constructed.
		/// </summary>
		private System.Action<T> initialize;

		public DataPageList(ManagerPageBase mpb, T list, TransitMode mode, System.Action<T> initialize) : base(mpb, list.transform, mode)
		{
			this.list = list;
			this.initialize = initialize;
		}

		public override void Start()
		{
			initialize(list);
		}
	}

	// ===============================================
	/// <summary>
	/// ミッション個別改造: ステージのチェックリストとOKボタン
	/// </summary>
	public class DataPageModMissionIndividual : DataPageList<InfiniteScrollDebugMissionCheckList>
	{
		private GameObject okButton;

		public DataPageModMissionIndividual(ManagerPageBase mpb, InfiniteScrollDebugMissionCheckList list, GameObject okButton)
			: base(mpb, list, TransitMode.Debug_ModMissionIndividual, l => l.Initialize())
		{
			this.okButton = okButton;
		}

		public override void Start()
		{
			base.Start();
			// The OK button is hidden after each rebuild and stays off until something calls
			// SetOkButton(true).
			SetOkButton(false);
		}

		public void SetOkButton(bool enable)
		{
			okButton.SetActive(enable);
		}
	}

	#endregion
}

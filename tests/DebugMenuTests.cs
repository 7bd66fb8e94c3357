/*
 * Drives the pages of DebugAPIPageManager by calling row click handlers directly. It checks which
 * page the manager moves to and which requests reach ApiServer. The constructor fills ExternalData
 * with menus, three Story and three StoryHard stages and their missions. It then builds each
 * infinite-scroll list as an inactive page under the manager with a shared row prefab, and runs
 * three frames before any test reads the rows. Rows returns a list's rows in listNo order, so
 * index n is the nth entry shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerParamInfo;

public class DebugMenuTests
{
	DebugAPIPageManager mgr;
	ExternalData ed;

	public DebugMenuTests()
	{
		UnityEngine.StandIn.Reset();
		ApiServer.Reset();
		AssetBundleServer.Reset();
		ed = SingleObject<ExternalData>.instance;
		ed.playerParamInfo = new BattleCompute.PlayerParamInfo();
		// API top menus given out of order
		foreach (int i in new[] { 5, 2, 7, 0, 3, 6, 1, 4 }) ed.playerParamInfo.debugAPITopDataList.Add(Menu(i, "api" + i));
		for (int i = 0; i < 3; i++) ed.playerParamInfo.debugCharaDataList.Add(Menu(i, "chara" + i));
		foreach (int i in new[] { 2, 10, 99 }) ed.playerParamInfo.debugSystemDataList.Add(Menu(i, "system" + i));
		for (int s = 1; s <= 3; s++)
		{
			// Stages 101 to 103 are Story and 201 to 203 are StoryHard, sharing the public ids 1
			// to 3. Each Story stage has one mission, 11, 21 or 31, and only the stage 2 mission
			// has no talk event.
			ed.stageDatas.Add(new StageData { id = 100 + s, publicID = s, category = GameConfig.StageCategory.Story, langStageNameId = "", missionList = new List<int> { s * 10 + 1 } });
			ed.stageDatas.Add(new StageData { id = 200 + s, publicID = s, category = GameConfig.StageCategory.StoryHard });
			ed.missionInfos.Add(new MissionInfo { id = s * 10 + 1, publicID = 1, langMissionTitleId = "", prologueEventId = 501, talkEventId = s == 2 ? 0 : 502, epilogueEventId = 503 });
		}

		mgr = new GameObject("scene").AddComponent<DebugAPIPageManager>();
		// One menu prefab, with its label set as the row's name, serves every list.
		GameObject menu = UnityEngine.StandIn.Prefab("menu", typeof(UnitMenuListItem), typeof(UILabel));
		menu.GetComponent<UnitMenuListItem>().name = menu.GetComponent<UILabel>();
		mgr.apiTopList = List<InfiniteScrollDebugAPITopList, InfiniteScrollDebugAPITopListItem>(i => i.menuPrefab = menu, l => l.debugAPIPageManager = mgr);
		mgr.charaList = List<InfiniteScrollDebugCharaList, InfiniteScrollDebugCharaListItem>(i => i.menuPrefab = menu, l => l.debugAPIPageManager = mgr);
		mgr.systemList = List<InfiniteScrollDebugSyatemList, InfiniteScrollDebugSystemListItem>(i => i.menuPrefab = menu, l => l.debugAPIPageManager = mgr);
		mgr.stageList = List<InfiniteScrollDebugStageList, InfiniteScrollDebugStageListItem>(i => i.menuPrefab = menu, l => l.debugAPIPageManager = mgr);
		mgr.missionList = List<InfiniteScrollDebugMissionList, InfiniteScrollDebugMissionListItem>(i => i.menuPrefab = menu, l => l.debugAPIPageManager = mgr);
		mgr.storyList = List<InfiniteScrollDebugStoryList, InfiniteScrollDebugStoryListItem>(i => i.menuPrefab = menu, l => l.debugAPIPageManager = mgr);
		// The check row gets two boxes, filled into checkBoxes 0 and 1.
		GameObject check = UnityEngine.StandIn.Prefab("check", typeof(DebugCheckListItem), typeof(UILabel));
		check.GetComponent<DebugCheckListItem>().label = check.GetComponent<UILabel>();
		for (int i = 0; i < 2; i++)
		{
			GameObject box = new GameObject("box", typeof(UISprite));
			box.transform.parent = check.transform;
			check.GetComponent<DebugCheckListItem>().checkBoxes[i] = box.GetComponent<UISprite>();
		}
		mgr.missionCheckList = List<InfiniteScrollDebugMissionCheckList, InfiniteScrollDebugMissionCheckListItem>(i => i.menuPrefab = check, l => l.debugAPIPageManager = mgr);
		mgr.okButton = new GameObject("ok");
		UnityEngine.StandIn.Frames(3);
	}

	static MenuListItemData Menu(int id, string title)
	{
		return new MenuListItemData(id, id, MenuListItemData.RomType.All, title, "");
	}

	Transform Page(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = mgr.transform;
		return go.transform;
	}

	// a list as its page root, 3 rows in view, 125 units a row
	L List<L, I>(Action<I> setRow, Action<L> setList) where L : InfiniteScrollBase where I : InfiniteScrollItemBase
	{
		// The page root starts inactive, so each list page stays hidden until the manager shows
		// it.
		L list = Page(typeof(L).Name).gameObject.AddComponent<L>();
		list.table = new GameObject("table", typeof(InfiniteScrollTable)).GetComponent<InfiniteScrollTable>();
		list.table.transform.parent = list.transform;
		list.table.viewCount = 3;
		list.listItemPrefab = UnityEngine.StandIn.Prefab("row", typeof(I));
		setRow(list.listItemPrefab.GetComponent<I>());
		setList(list);
		list.mpb = mgr;
		// The cell height of 80 plus the padding of 45 makes the 125 units of a row.
		list.cellHeight = 80;
		list.cellPadiding = 45;
		return list;
	}

	static T[] Rows<T>(InfiniteScrollBase list) where T : InfiniteScrollItemBase
	{
		// Sorting by listNo makes index n the nth row, whatever order the table keeps its children
		// in.
		return list.table.GetComponentsInChildren<T>().OrderBy(r => r.listNo).ToArray();
	}

	[Fact]
	public void Job9_ApiMenuOpensItsPageAndCharaAndSystemActionsAreSent()
	{
		ed.selectCharaIds.Add(7);
		var top = Rows<InfiniteScrollDebugAPITopListItem>(mgr.apiTopList);
		// Top menus are shown in id order, so row 2 is menu id 2. It opens the character API page
		// and empties the selected characters.
		top[2].OnClickSelectDebugAPITopMenu(top[2].item.menuId);
		Assert.Equal(TransitMode.Debug_CharaAPI, mgr.transitMode);
		Assert.Empty(ed.selectCharaIds);
		var chara = Rows<InfiniteScrollDebugCharaListItem>(mgr.charaList);
		// Chara menu 1 sends AddExLimitChara.
		chara[1].OnClickSelectDebugCharaMenu(chara[1].item.menuId);

		mgr.OnClickSystemAPI();
		var system = Rows<InfiniteScrollDebugSystemListItem>(mgr.systemList);
		// System rows 0 and 1 are menu ids 2 and 10, which send ResetTutorial and then
		// ResetPurchaseAPIDebugMODEOn.
		system[0].OnClickSelectDebugSystemMenu(system[0].MenuId);
		system[1].OnClickSelectDebugSystemMenu(system[1].MenuId);

		Assert.Equal(new[] { "AddExLimitChara", "ResetTutorial", "ResetPurchaseAPIDebugMODEOn" }, ApiServer.requests.Select(r => r.name));
		Assert.Equal((int)DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetTutorial, ApiServer.requests[1].parameters["function"]);
	}

	[Fact]
	public void Job10_StageThenMissionThenStoryPlaysTheStory()
	{
		SingleObject<CommonManager>.instance.storyPlayerEvent = new GameObject("story").transform;
		AssetBundleServer.Put("commontextures/download/storyatlas.prefab", "storyatlas.prefab", UnityEngine.StandIn.Prefab("atlas", typeof(UIAtlas)));
		GameObject story = UnityEngine.StandIn.Prefab("story", typeof(StoryDataList));
		story.GetComponent<StoryDataList>().id = 503;
		story.GetComponent<StoryDataList>().totalFrame = 100;
		AssetBundleServer.Put(StoryList.GetBundlePath(503), StoryList.GetBundleName(503), story);

		mgr.OnClickStoryDemo();
		// Stage row 2 is public id 3, whose single mission is titled "STAGE 03-01".
		Rows<InfiniteScrollDebugStageListItem>(mgr.stageList)[2].OnClickStage(2);
		Assert.Equal(TransitMode.Debug_StoryDemoMissionSelect, mgr.transitMode);
		var missions = Rows<InfiniteScrollDebugMissionListItem>(mgr.missionList);
		Assert.Equal("STAGE 03-01\n", missions.Single().item.name.text);
		missions[0].OnClickMission();
		Assert.Equal(TransitMode.Debug_StoryDemoStorySelect, mgr.transitMode);
		// Story row 2 is the epilogue, event 503, whose bundle and the story atlas were put in the
		// server. Twenty frames let them load and the story start.
		Rows<InfiniteScrollDebugStoryListItem>(mgr.storyList)[2].OnClickStory();
		UnityEngine.StandIn.Frames(20);

		Assert.True(SingleObject<StoryManager>.instance.IsPlayingStory());
		Assert.Equal(503, SingleObject<CommonManager>.instance.storyPlayerEvent.GetComponentsInChildren<StoryDataList>().Single().id);
	}

	[Fact]
	public void Job11_ClickedStageChecksTheStagesUpToItAndOkSendsThem()
	{
		mgr.OnClickModMissionIndividual();
		Assert.False(mgr.okButton.activeSelf);
		var rows = Rows<InfiniteScrollDebugMissionCheckListItem>(mgr.missionCheckList);
		// Each row holds the Story and the StoryHard box of one public id. Clicking row 1 checks
		// both boxes of rows 0 and 1, so stages 101, 102, 201 and 202 are sent as true and 103 and
		// 203 as false.
		rows[1].OnClickMission(1);

		Assert.Equal(new[] { true, true, true, true, false, false }, rows.SelectMany(r => r.item.GetCheckFlags()));
		Assert.Equal(InfiniteScrollDebugMissionCheckListItem.CHECKBOX_ICON_ON, rows[0].item.checkBoxes[1].spriteName);
		Assert.True(mgr.okButton.activeSelf);
		mgr.OnClickModMissionIndividualOk();
		var sent = ApiServer.requests.Single(r => r.name == "ModMissionIndividual").parameters;
		Assert.Equal(new object[] { true, true, false, true, true, false }, new[] { "101", "102", "103", "201", "202", "203" }.Select(k => sent[k]));
	}

	[Fact]
	public void RowsAreMadeWithinTheViewThenOnScrollingOnceEachInMenuOrder()
	{
		var labels = Rows<InfiniteScrollDebugAPITopListItem>(mgr.apiTopList).Select(r => r.item.name.text);
		// Only the three rows in view exist at first: menus 0 to 2, in id order even though the
		// menus were given out of order.
		Assert.Equal(new[] { "api0", "api1", "api2" }, labels);

		// Scrolling by four rows of 125 makes rows 0 to 6, with row 0 hidden above the view.
		mgr.apiTopList.table.scrollPosition = 4 * 125;
		UnityEngine.StandIn.Frame();
		var rows = Rows<InfiniteScrollDebugAPITopListItem>(mgr.apiTopList);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, rows.Select(r => r.listNo));
		Assert.All(rows, r => Assert.Equal("api" + r.listNo, r.item.name.text));
		Assert.False(rows[0].item.gameObject.activeSelf);

		// Scrolling to the end and back makes each of the 8 rows exactly once.
		mgr.apiTopList.table.scrollPosition = 10000;
		UnityEngine.StandIn.Frame();
		mgr.apiTopList.table.scrollPosition = 0;
		UnityEngine.StandIn.Frame();
		Assert.Equal(Enumerable.Range(0, 8), Rows<InfiniteScrollDebugAPITopListItem>(mgr.apiTopList).Select(r => r.listNo));
	}

	[Fact]
	public void StoryListSkipsEventsOfIdZero()
	{
		mgr.OnClickStoryDemo();
		Rows<InfiniteScrollDebugStageListItem>(mgr.stageList)[1].OnClickStage(1);
		Rows<InfiniteScrollDebugMissionListItem>(mgr.missionList)[0].OnClickMission();

		var stories = Rows<InfiniteScrollDebugStoryListItem>(mgr.storyList);
		// Stage 2's mission has talk event 0, so only prologue 501 and epilogue 503 are listed.
		Assert.Equal(new uint[] { 501, 503 }, stories.Select(r => r.menu.storyId));
		Assert.Equal(70, stories[1].item.name.height);
	}

	[Fact]
	public void EndFlagIsClearedWithoutStartAndOkButtonFollowsTheFlags()
	{
		mgr.OnClickModMissionIndividual();
		var rows = Rows<InfiniteScrollDebugMissionCheckListItem>(mgr.missionCheckList);
		// Clicking row 2 checks every box. Unchecking row 1's Story box then clears rows 1 and 2
		// and leaves row 0, and OK stays shown while any box is on.
		rows[2].OnClickMission(2);
		rows[1].item.OnClickCheckBox(0);

		Assert.Equal(new[] { true, true, false, false, false, false }, rows.SelectMany(r => r.item.GetCheckFlags()));
		Assert.True(mgr.okButton.activeSelf);
		// selectedStages is keyed by stage id.
		Assert.True(mgr.missionCheckList.selectedStages[201]);

		// Clicking row 0 then clears every box and hides OK.
		rows[0].OnClickMission(0);
		Assert.All(rows, r => Assert.Equal(new[] { false, false }, r.item.GetCheckFlags()));
		Assert.False(mgr.okButton.activeSelf);
	}

	[Fact]
	public void SystemMenuIdWithNoActionSendsNothing()
	{
		mgr.OnClickSystemAPI();
		ed.selectCharaId = 3;
		var row = Rows<InfiniteScrollDebugSystemListItem>(mgr.systemList)[2];
		// Row 2 is menu id 99, which matches no action. Nothing is sent, the selected character
		// goes back to 0, and the page stays SystemAPI.
		Assert.Equal(99, row.MenuId);
		row.OnClickSelectDebugSystemMenu(row.MenuId);

		Assert.Empty(ApiServer.requests);
		Assert.Equal(0u, ed.selectCharaId);
		Assert.Equal(TransitMode.Debug_SystemAPI, mgr.transitMode);
	}
}

/*
 * Runs the debug API screen as a player would. FillData fills ExternalData with menu items, three
 * stages, their missions and stories, and puts the story bundles on AssetBundleServer. BuildScene
 * makes DebugAPIPageManager with one inactive page per list. Run then clicks through the Chara,
 * System, story demo and mission check pages, calling StandIn.Frame after each page change so its
 * rows are made before Print reads them. At the end it lists every request ApiServer received. The
 * static mgr links Run, BuildScene, Page and Print, so BuildScene must run before the others.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayerParamInfo;

/// <summary>
/// The debug job: builds the debug API scene (its lists with their row prefabs), fills
/// ExternalData with a few stages, missions and menu items, clicks as a player would and prints
/// what the program did.
/// </summary>
static class DebugJob
{
	/// <summary>
	/// Set once by BuildScene and read by every other step.
	/// </summary>
	static DebugAPIPageManager mgr;

	public static void Run(string[] args)
	{
		FillData();
		BuildScene();
		// Three frames let the scene start and the top list make its rows before the first Print.
		StandIn.Frames(3);
		Print("API top");

		// API menu: Chara, then a chara action
		Click(Rows<InfiniteScrollDebugAPITopListItem>(mgr.apiTopList)[2]);
		StandIn.Frame();
		Print("Chara API");
		// Rows are sorted by listNo, so index 0 is the first chara menu row.
		InfiniteScrollDebugCharaListItem chara = Rows<InfiniteScrollDebugCharaListItem>(mgr.charaList)[0];
		chara.OnClickSelectDebugCharaMenu(chara.item.menuId);

		// back on the top page: System, then two system actions
		mgr.OnClickSystemAPI();
		StandIn.Frame();
		Print("System API");
		// scroll down to the purchase menus: the rows there are made now
		mgr.systemList.table.scrollPosition = 9 * (mgr.systemList.cellHeight + mgr.systemList.cellPadiding);
		StandIn.Frame();
		Print("System API scrolled");
		foreach (InfiniteScrollDebugSystemListItem system in Rows<InfiniteScrollDebugSystemListItem>(mgr.systemList))
		{
			// Only the ResetTutorial and ResetPurchaseAPIDebugMODEOn rows are clicked; every other
			// system row is left alone.
			if (system.MenuId == (int)DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetTutorial || system.MenuId == (int)DebugAPIDefinePlayerParamInfo.TutoOnlyFunction.ResetPurchaseAPIDebugMODEOn)
				system.OnClickSelectDebugSystemMenu(system.MenuId);
		}

		// story demo: stage 2 -> its first mission -> its last story
		mgr.OnClickMissionAPI();
		mgr.OnClickStoryDemo();
		StandIn.Frame();
		Print("Story demo stages");
		// Index 1 is the second stage row by listNo, and 1 is passed as its index.
		Rows<InfiniteScrollDebugStageListItem>(mgr.stageList)[1].OnClickStage(1);
		StandIn.Frame();
		Print("Missions of stage 2");
		Rows<InfiniteScrollDebugMissionListItem>(mgr.missionList)[0].OnClickMission();
		StandIn.Frame();
		Print("Stories of the mission");
		InfiniteScrollDebugStoryListItem[] stories = Rows<InfiniteScrollDebugStoryListItem>(mgr.storyList);
		// The last row by listNo is the story that is played.
		InfiniteScrollDebugStoryListItem story = stories[stories.Length - 1];
		story.OnClickStory();
		int played = 0;
		// Waits until the story has started and then stopped, and gives up after 300 frames;
		// played counts only the frames on which it was playing.
		for (int i = 0; i < 300 && (played == 0 || SingleObject<StoryManager>.instance.IsPlayingStory()); i++)
		{
			StandIn.Frame();
			if (SingleObject<StoryManager>.instance.IsPlayingStory()) played++;
		}
		Console.WriteLine("story {0} played for {1} frames, playing now: {2}", story.menu.storyId, played, SingleObject<StoryManager>.instance.IsPlayingStory());

		// mission check list: a click on stage 2 checks the stages up to it, then OK
		mgr.OnClickModMissionIndividual();
		StandIn.Frame();
		Print("Mission check list");
		Console.WriteLine("OK button before: {0}", mgr.okButton.activeSelf);
		// Clicks the second check row with index 1, then every row's two flags are printed to show
		// what the click set.
		Rows<InfiniteScrollDebugMissionCheckListItem>(mgr.missionCheckList)[1].OnClickMission(1);
		foreach (InfiniteScrollDebugMissionCheckListItem row in Rows<InfiniteScrollDebugMissionCheckListItem>(mgr.missionCheckList))
			Console.WriteLine("  stage {0}: start {1} end {2}", row.item.menuId, row.item.GetCheckFlagAt(0), row.item.GetCheckFlagAt(1));
		Console.WriteLine("OK button after: {0}", mgr.okButton.activeSelf);
		// OK is pressed after the after-state is printed, so its request appears in the request
		// list below.
		mgr.OnClickModMissionIndividualOk();

		Console.WriteLine("Requests received by the API server:");
		foreach (ApiServer.Request r in ApiServer.requests)
		{
			// Each request is printed as name(key=value, ...), in the order of its parameters.
			List<string> ps = new List<string>();
			foreach (KeyValuePair<string, object> kv in r.parameters) ps.Add(kv.Key + "=" + kv.Value);
			Console.WriteLine("  {0}({1})", r.name, string.Join(", ", ps));
		}
	}

	static void Click(InfiniteScrollDebugAPITopListItem row)
	{
		row.OnClickSelectDebugAPITopMenu(row.item.menuId);
	}

	/// <summary>
	/// Only active rows are found, and they are sorted by listNo so indexes follow list order and
	/// not child order.
	/// </summary>
	static T[] Rows<T>(InfiniteScrollBase list) where T : InfiniteScrollItemBase
	{
		T[] rows = list.table.GetComponentsInChildren<T>();
		Array.Sort(rows, (a, b) => a.listNo.CompareTo(b.listNo));
		return rows;
	}

	static void Print(string title)
	{
		Console.WriteLine("[{0}] transit mode {1}", title, mgr.transitMode);
		// Only rows on active pages are found, so the rows printed are the open page's.
		foreach (InfiniteScrollItemBase row in mgr.GetComponentsInChildren<InfiniteScrollItemBase>())
		{
			// The first label, inactive ones included, is printed with its line breaks joined by "
			// / ".
			Console.WriteLine("  row {0}: {1}", row.listNo, row.GetComponentsInChildren<UILabel>(true)[0].text.Replace("\n", " / "));
		}
	}

	static void FillData()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.playerParamInfo = new BattleCompute.PlayerParamInfo();
		string[] apis = { "Friend", "Player", "Chara", "Mission", "PvP", "Ninkai", "System", "Gasha" };
		// The items are added from the last name to the first, each with its array index as both
		// ids, so the data list runs from id 7 down to 0.
		for (int i = apis.Length - 1; i >= 0; i--) ed.playerParamInfo.debugAPITopDataList.Add(new MenuListItemData(i, i, MenuListItemData.RomType.All, apis[i] + " API", ""));
		string[] charas = { "Add chara", "Add EX limited chara", "Add all charas" };
		for (int i = 0; i < charas.Length; i++) ed.playerParamInfo.debugCharaDataList.Add(new MenuListItemData(i, i, MenuListItemData.RomType.All, charas[i], ""));
		// One system item per TutoOnlyFunction value, with the enum value as both ids.
		foreach (DebugAPIDefinePlayerParamInfo.TutoOnlyFunction f in Enum.GetValues(typeof(DebugAPIDefinePlayerParamInfo.TutoOnlyFunction)))
			ed.playerParamInfo.debugSystemDataList.Add(new MenuListItemData((int)f, (int)f, MenuListItemData.RomType.All, f.ToString(), ""));

		// Each s adds a Story stage 100 + s with missions s*10+1 and s*10+2, and a StoryHard stage
		// 200 + s with the same publicID and no mission list; s = 2 gives stage 102 with missions
		// 21 and 22, and stage 202.
		for (int s = 1; s <= 3; s++)
		{
			ed.languageData["stage_" + s] = "Stage name " + s;
			ed.stageDatas.Add(new StageData { id = 100 + s, publicID = s, category = GameConfig.StageCategory.Story, langStageNameId = "stage_" + s, missionList = new List<int> { s * 10 + 1, s * 10 + 2 } });
			ed.stageDatas.Add(new StageData { id = 200 + s, publicID = s, category = GameConfig.StageCategory.StoryHard, langStageNameId = "stage_" + s });
			for (int m = 1; m <= 2; m++)
			{
				// Event ids derive from the mission id: mission 21 gets 2101, 2102 and 2103, and
				// mission 22 gets 2201, 0 and 2203.
				int id = s * 10 + m;
				ed.languageData["mission_" + id] = "Mission title " + id;
				// the second mission of each stage has no talk before the boss
				ed.missionInfos.Add(new MissionInfo { id = id, publicID = m, langMissionTitleId = "mission_" + id, prologueEventId = id * 100 + 1, talkEventId = m == 1 ? id * 100 + 2 : 0, epilogueEventId = id * 100 + 3 });
			}
		}

		// the story atlas and the stories on the asset-bundle server
		AssetBundleServer.Put("commontextures/download/storyatlas.prefab", "storyatlas.prefab", StandIn.Prefab("storyatlas", typeof(UIAtlas)));
		foreach (MissionInfo mission in ed.missionInfos)
		{
			// Each of the three event ids of a mission gets a 30-frame story prefab on the server,
			// under the path and name StoryList gives for that id.
			foreach (int id in new[] { mission.prologueEventId, mission.talkEventId, mission.epilogueEventId })
			{
				GameObject storyObj = StandIn.Prefab("mission_story_" + id, typeof(StoryDataList));
				storyObj.GetComponent<StoryDataList>().id = id;
				storyObj.GetComponent<StoryDataList>().totalFrame = 30;
				AssetBundleServer.Put(StoryList.GetBundlePath((uint)id), StoryList.GetBundleName((uint)id), storyObj);
			}
		}
	}

	static void BuildScene()
	{
		// The story player parent is set before the page is built, because the story demo later
		// plays a story.
		SingleObject<CommonManager>.instance.storyPlayerEvent = new GameObject("StoryPlayerEvent").transform;
		GameObject root = new GameObject("DebugAPIScene");
		mgr = root.AddComponent<DebugAPIPageManager>();

		// One menu row prefab, whose name field points at its own UILabel, is shared by all six
		// menu lists.
		GameObject menu = StandIn.Prefab("UnitMenuListItem", typeof(UnitMenuListItem), typeof(UILabel));
		menu.GetComponent<UnitMenuListItem>().name = menu.GetComponent<UILabel>();

		mgr.apiTopList = MakeList<InfiniteScrollDebugAPITopList>(Row<InfiniteScrollDebugAPITopListItem>(i => i.menuPrefab = menu));
		mgr.apiTopList.debugAPIPageManager = mgr;
		mgr.charaList = MakeList<InfiniteScrollDebugCharaList>(Row<InfiniteScrollDebugCharaListItem>(i => i.menuPrefab = menu));
		mgr.charaList.debugAPIPageManager = mgr;
		mgr.systemList = MakeList<InfiniteScrollDebugSyatemList>(Row<InfiniteScrollDebugSystemListItem>(i => i.menuPrefab = menu));
		mgr.systemList.debugAPIPageManager = mgr;
		mgr.stageList = MakeList<InfiniteScrollDebugStageList>(Row<InfiniteScrollDebugStageListItem>(i => i.menuPrefab = menu));
		mgr.stageList.debugAPIPageManager = mgr;
		mgr.missionList = MakeList<InfiniteScrollDebugMissionList>(Row<InfiniteScrollDebugMissionListItem>(i => i.menuPrefab = menu));
		mgr.missionList.debugAPIPageManager = mgr;
		mgr.storyList = MakeList<InfiniteScrollDebugStoryList>(Row<InfiniteScrollDebugStoryListItem>(i => i.menuPrefab = menu));
		mgr.storyList.debugAPIPageManager = mgr;

		// The check row prefab gets two UISprite check boxes, filling checkBoxes slots 0 and 1.
		GameObject check = StandIn.Prefab("DebugCheckListItem", typeof(DebugCheckListItem), typeof(UILabel));
		DebugCheckListItem checkItem = check.GetComponent<DebugCheckListItem>();
		checkItem.label = check.GetComponent<UILabel>();
		for (int i = 0; i < 2; i++)
		{
			GameObject box = new GameObject("CheckBox" + i, typeof(UISprite));
			box.transform.parent = check.transform;
			checkItem.checkBoxes[i] = box.GetComponent<UISprite>();
		}
		mgr.missionCheckList = MakeList<InfiniteScrollDebugMissionCheckList>(Row<InfiniteScrollDebugMissionCheckListItem>(i => i.menuPrefab = check));
		mgr.missionCheckList.debugAPIPageManager = mgr;
		// okButton is a bare GameObject; its activeSelf is what Run prints before and after the
		// check click.
		mgr.okButton = new GameObject("OkButton");
		// Only the top, chara and system lists get mgr as their mpb.
		mgr.apiTopList.mpb = mgr.charaList.mpb = mgr.systemList.mpb = mgr;
	}

	/// <summary>A page root of the scene: off until its page opens.</summary>
	static Transform Page(string name)
	{
		// The page starts inactive and is parented to mgr, so Print skips its rows until the page
		// is opened.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = mgr.transform;
		return go.transform;
	}

	static GameObject Row<T>(Action<T> set) where T : InfiniteScrollItemBase
	{
		// The row prefab is named after its item type and set up by the caller's action before it
		// is returned.
		GameObject row = StandIn.Prefab(typeof(T).Name, typeof(T));
		set(row.GetComponent<T>());
		return row;
	}

	/// <summary>A list as its page root (off), with its table of 4 rows in view, 80 + 45 units a row.</summary>
	static T MakeList<T>(GameObject rowPrefab) where T : InfiniteScrollBase
	{
		// The list component sits on its own page root, so it starts inactive with the page.
		Transform page = Page(typeof(T).Name);
		T list = page.gameObject.AddComponent<T>();
		GameObject table = new GameObject("Table", typeof(InfiniteScrollTable));
		table.transform.parent = page;
		list.table = table.GetComponent<InfiniteScrollTable>();
		list.table.viewCount = 4;
		list.listItemPrefab = rowPrefab;
		// These two values give the 125-unit row step used for the scroll in Run.
		list.cellHeight = 80;
		list.cellPadiding = 45;
		return list;
	}
}

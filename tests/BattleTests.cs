/*
 * Loads whole battles into a scene built by Scene, from master data and bundles that Fill writes,
 * and advances StandIn frames until the GameManager stops loading on demand. It then checks the
 * process type, the units, the panels and the effects the load produced. Fill and Effect register
 * prefabs and the map in AssetBundleServer, and Scene wires a GameReferenceContainer of panels at
 * fixed render queues. Load and LoadedName poll frame by frame up to a bound, so a load that
 * stalls ends in a failed assert. Each test here calls Fill before building the scene, and any
 * test that changes a static such as GameUtility.mirrorWorld sets it back before it ends.
 */
using System;
using ExitGames.Client.MultiplayCode;
using GameBattle;
using Gimmick;
using SpriteStudioForUnity;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Fill writes this id into userInfo and missionInfos and derives the map bundle's path and
	/// name from it, so the mission and its map are found under the same id.
	/// </summary>
	const int cMissionId = 7;

	/// <summary>
	/// Clears the shared scene and the bundle server, so no object or bundle from an earlier test
	/// carries into this one.
	/// </summary>
	public BattleTests()
	{
		UnityEngine.StandIn.Reset();
		AssetBundleServer.Reset();
	}

	/// <summary>Master data, deck and bundles of a small mission: blank effects, a floor with a gimmick and enemies.</summary>
	static BattleMapData.Floor Fill(GameConfig.BattleMode mode, bool bonus = false, int bosses = 1)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.battleMode = mode;
		ed.userInfo.missionId = cMissionId;
		// BattleLoadsThroughEveryManagerToTheEnd expects the bgm named here among the played cues.
		ed.missionInfos.Add(new MissionInfo { id = cMissionId, bgm = "bgm_battle" });
		// The two selected character ids become the two player units that GetMyUnits counts.
		ed.selectCharaIds.AddRange(new uint[] { 1, 2 });
		// Every buff gets a one-entry rank table; BarrierRanks is the only table that takes ints.
		float[] ranks = { 0.1f };
		ed.playerParamInfo = new BattleCompute.PlayerParamInfo {
			AtkUpRanks = ranks, ScapeGoatRanks = ranks, AtkDownRanks = ranks, SlipRanks = ranks, ResistRanks = ranks, ReliefRanks = ranks,
			SpdUpRanks = ranks, SpdDownRanks = ranks, AdvUpRanks = ranks, AttrKillerRanks = ranks, BarrierRanks = new[] { 1 },
		};
		// Start effects are looked up under a language folder, the lowercase name of
		// ExternalData.language followed by a slash. Mount, teleport and finish effects sit in the
		// shared system folder.
		string lang = ed.language.ToString().ToLower() + "/";
		foreach (string name in new[] { "sys_0018_mob_append", "sys_0019_mob_teleport", "sys_0074_last_hit_back" }) {
			AssetBundleServer.Put("uxsprite/system", name, Effect(name));
		}
		foreach (string name in new[] { "sys_0100_kaishi", "sys_0112_sentou_kaishi", "sys_0109_sinobi_start", "sys_0108_raremap_chance" }) {
			AssetBundleServer.Put(lang + "uxsprite/system", name, Effect(name));
		}
		BattleMapData map = ScriptableObject.CreateInstance<BattleMapData>();
		BattleMapData.Floor floor = new BattleMapData.Floor { isBonus = bonus };
		// The loop runs bosses + 1 times: the first bosses enemies are bosses and the last one is
		// not. The default of 1 gives two enemies, one of them a boss.
		for (int i = 0; i <= bosses; i++) {
			CharacterUnit unit = StandIn.Prefab("enemy" + i, typeof(CharacterUnit)).GetComponent<CharacterUnit>();
			unit.isBoss = i < bosses;
			floor.enemies.Add(unit);
		}
		map.floors.Add(floor);
		// The map is stored under the path and name that BattleMapData derives from the mission
		// id.
		AssetBundleServer.Put(BattleMapData.GetBundlePath(cMissionId), BattleMapData.GetBundleName(cMissionId), map);
		return floor;
	}

	/// <summary>A blank effect of 0.2 s; its user data come at 0.1 s.</summary>
	static GameObject Effect(string name, params string[] userData)
	{
		GameObject go = StandIn.Prefab(name, typeof(SSController));
		SSAnimeData anime = new SSAnimeData { length = 0.2f };
		// Every user data entry fires at 0.1 s, halfway through the 0.2 s animation.
		foreach (string text in userData) anime.userData.Add(new SSUserData { time = 0.1f, text = text });
		go.GetComponent<SSController>().cachedSSTRPlayer.animeData = anime;
		return go;
	}

	/// <summary>
	/// Makes a named SSPart under parent with the given cellId. The position is set after
	/// parenting, so it is local to parent.
	/// </summary>
	static SSPart Part(string name, Transform parent, float cellId, Vector3 position)
	{
		SSPart part = new GameObject(name, typeof(SSPart)).GetComponent<SSPart>();
		part.cellId = cellId;
		part.cachedTransform.SetParent(parent, false);
		part.cachedTransform.localPosition = position;
		return part;
	}

	static GameManager Scene()
	{
		// One object carries the container, the viewer settings and the page manager. GameManager
		// is added only once every container reference is set.
		GameObject go = new GameObject("GameManager", typeof(GameReferenceContainer), typeof(BattleViewerSetting), typeof(BattlePageManager));
		GameReferenceContainer c = go.GetComponent<GameReferenceContainer>();
		// Each panel hangs under the GameManager object with its own starting render queue. The
		// render-queue asserts compare against these queues, from 2000 for PanelBg to 3500 for
		// PanelHud.
		Func<string, int, UIPanel> panel = (name, queue) => {
			UIPanel p = new GameObject(name, typeof(UIPanel)).GetComponent<UIPanel>();
			p.cachedTransform.parent = go.transform;
			p.startingRenderQueue = queue;
			return p;
		};
		// Several container slots share one object, so anything placed on panel, noZoomPanel or
		// overPanel ends up under the same 3000-queue transform.
		c.panel = c.noZoomPanel = c.overPanel = panel("Panel", 3000);
		c.panelBg = c.mapEffectBackRoot = panel("PanelBg", 2000);
		c.panelCenter = panel("PanelCenter", 3100);
		c.panelHudUnder = panel("PanelHudUnder", 3300);
		c.panelHud = c.unitPanel = panel("PanelHud", 3500);
		c.panelRoot = c.topRoot = c.panel.cachedTransform;
		c.panelBgRoot = c.panelBg.cachedTransform;
		c.panelCenterRoot = c.zoomRoot = c.panelCenter.cachedTransform;
		c.panelHudUnderRoot = c.panelHudUnder.cachedTransform;
		c.panelHudRoot = c.panelHud.cachedTransform;
		c.dropLabel = new GameObject("DropLabel", typeof(UILabel)).GetComponent<UILabel>();
		c.floorLabel = new GameObject("FloorLabel", typeof(UILabel)).GetComponent<UILabel>();
		c.helpMessage = c.nextTap = new GameObject("NextTap", typeof(BattleHelpMessage)).GetComponent<BattleHelpMessage>();
		// The stamp menu, auto-play and speed plates all share one empty object.
		c.multiStampMenu = c.AutoPlayPlateObject = c.SpeedPlateObject = new GameObject("Plate");
		c.vsLifeGauge = new GameObject("VsLifeGauge", typeof(VsLifeGauge)).GetComponent<VsLifeGauge>();
		c.lifeGauge = new GameObject("LifeGauge", typeof(LifeGauge)).GetComponent<LifeGauge>();
		c.vrRoot = new GameObject("VirtualRoot", typeof(VirtualRoot)).GetComponent<VirtualRoot>();
		c.sumiLinePrefab = StandIn.Prefab("SumiLine", typeof(SumiLine)).GetComponent<SumiLine>();
		return go.AddComponent<GameManager>();
	}

	static GameManager Load(GameManager gm)
	{
		// Polls up to 600 frames while the manager is still loading on demand or has no process
		// yet. The assert after the loop turns a load that never finished into a failure.
		for (int i = 0; i < 600 && (gm.ondemand || gm.process == null); i++) StandIn.Frame();
		Assert.False(gm.ondemand);
		return gm;
	}

	static string RootName(SpriteEffectController ef)
	{
		// Passing true includes inactive children. Null means the effect holds no SSController
		// yet, which LoadedName reads as still loading.
		SSController[] roots = ef.GetComponentsInChildren<SSController>(true);
		return roots.Length > 0 ? roots[0].name : null;
	}

	/// <summary>Runs frames until the effect has its sprite (a UX effect loads over frames).</summary>
	static string LoadedName(GameManager gm, Transform parent)
	{
		// Gives the effects up to 60 frames; the first controller under parent with a root wins. A
		// null after 60 frames makes the caller's Assert.Equal fail.
		for (int i = 0; i < 60; i++) {
			foreach (SpriteEffectController ef in parent.GetComponentsInChildren<SpriteEffectController>()) {
				if (RootName(ef) != null) return RootName(ef);
			}
			StandIn.Frame();
		}
		return null;
	}

	[Fact]
	public void BattleLoadsThroughEveryManagerToTheEnd()
	{
		Fill(GameConfig.BattleMode.Normal);
		GameManager gm = Load(Scene());
		CommonManager cm = SingleObject<CommonManager>.instance;

		// Normal mode runs the solo process, and the progress left after the load is Unit.
		Assert.IsType<GameManager.BattleProcessSolo>(gm.process);
		Assert.Equal(GameManager.ProgressStartLoad.Unit, gm.progress);
		Assert.False(cm.isConnect);
		// "1/1" is the first floor of the single floor Fill made.
		Assert.Equal("1/1", gm.container.floorLabel.text);
		Assert.Equal(2, gm.GetMyUnits().Count);
		Assert.Equal(2, gm.GetEmUnits().Count);
		// The four alive units are the two selected characters and the two enemies Fill made with
		// its default of one boss.
		Assert.Equal(4, gm.GetAliveAllUnits().Count);
		Assert.Contains("bgm_battle", SingleObject<CriAudioManager>.instance.playedCues);
	}

	[Fact]
	public void FactoriesPutEffectsOnTheirPanelsAndSumiFollowsTheUnit()
	{
		Fill(GameConfig.BattleMode.Normal);
		GameManager gm = Load(Scene());
		CharacterUnit unit = gm.GetMyUnits()[0];

		// Mount effects go under each unit, teleport effects on the centre panel at its queue.
		SpriteEffectController mount = unit.cacheTrans.GetComponentsInChildren<SpriteEffectController>()[0];
		Assert.Equal("sys_0018_mob_append", RootName(mount));
		// 3100 matches the queue Scene gave PanelCenter.
		Assert.Equal(3100, mount.GetRenderQueue());
		Assert.Equal(2, Array.FindAll(gm.container.panelCenterRoot.GetComponentsInChildren<SpriteEffectController>(), ef => RootName(ef) == "sys_0019_mob_teleport").Length);

		unit.cacheTrans.localPosition = new Vector3(30f, 40f, 0f);
		unit.headHeight = 10f;
		// Passing true gives a mirrored line, with an x scale of -1.
		SumiLine line = gm.CreateSumiLine(unit.cacheTrans, true);
		Assert.Same(gm.container.panel.cachedTransform, line.cacheTransform.parent);
		// 3010 is ten above the 3000 that Scene gave Panel, which the line is parented to.
		Assert.Equal(3010, line.renderQueue);
		Assert.Equal(140f, line.cacheTransform.localPosition.y, 3);
		Assert.Equal(-1f, line.cacheTransform.localScale.x);

		Vector3 pos = gm.GetSumiMapPosition(unit);
		// The expected position takes the unit's x of 30, and its y of 40 plus headHeight 10
		// negated, and scales both by half the virtual screen height.
		Assert.Equal(30f * SystemConfig.virtualScreenHeight * 0.5f, pos.x, 1);
		Assert.Equal(-50f * SystemConfig.virtualScreenHeight * 0.5f, pos.y, 1);
		// With mirrorWorld on, only x changes sign. The flag is static, so it is put back at once
		// for later tests.
		GameUtility.mirrorWorld = true;
		Assert.Equal(-pos.x, gm.GetSumiMapPosition(unit).x, 1);
		GameUtility.mirrorWorld = false;
	}

	[Theory]
	[InlineData(GameConfig.BattleMode.Normal, typeof(GameManager.BattleProcessSolo), "sys_0100_kaishi")]
	[InlineData(GameConfig.BattleMode.PvP, typeof(GameManager.BattleProcessPvE), "sys_0112_sentou_kaishi")]
	[InlineData(GameConfig.BattleMode.Tower, typeof(GameManager.BattleProcessTower), "sys_0109_sinobi_start")]
	[InlineData(GameConfig.BattleMode.League, typeof(GameManager.BattleProcessLeague), "sys_0112_sentou_kaishi")]
	public void EachModeStartsItsOwnProcessAndStartEffect(GameConfig.BattleMode mode, System.Type process, string startEffect)
	{
		Fill(mode);
		// A one-member room with one ready call is set up in every mode, so the modes that wait
		// for the room can start as well.
		MultiplayServer.CreateRoom(1u, 1);
		MultiplayServer.Join(SingleObject<MultiplayManager>.instance);
		MultiplayServer.BattleStartReady();
		GameManager gm = Load(Scene());

		Assert.IsType(process, gm.process);
		// Of these four modes, only PvP and League show the versus life gauge.
		Assert.Equal(mode == GameConfig.BattleMode.PvP || mode == GameConfig.BattleMode.League, gm.container.vsLifeGauge.cachedGameObject.activeSelf);
		// The start effect lands on PanelHudUnder, and PvP and League share the same one.
		Assert.Equal(startEffect, LoadedName(gm, gm.container.panelHudUnderRoot));
	}

	[Fact]
	public void MultiplayWaitsForTheRoomAndRollsTheRoomSeed()
	{
		// Holds each run's first draw from gm.rMT after the load.
		uint[] next = new uint[2];
		for (int run = 0; run < 2; run++) {
			// Each run starts from an empty scene, so the second run repeats the first from the
			// same seed, 4357.
			UnityEngine.StandIn.Reset();
			AssetBundleServer.Reset();
			Fill(GameConfig.BattleMode.Multi);
			// The room holds two members but only one has joined, so after 60 frames the load
			// waits at Sync.
			MultiplayServer.CreateRoom(4357u, 2);
			MultiplayServer.Join(SingleObject<MultiplayManager>.instance);
			GameManager gm = Scene();
			StandIn.Frames(60);
			Assert.Equal(GameManager.ProgressStartLoad.Sync, gm.progress);
			// Two ready calls, one per member, let the load go on.
			MultiplayServer.BattleStartReady();
			MultiplayServer.BattleStartReady();
			Load(gm);
			next[run] = gm.rMT.GenrandInt32();
		}
		// The room seed's third number: one seeded pushRMT and one decided the turn order.
		Utility.RandomMT mt = new Utility.RandomMT(4357u);
		mt.GenrandInt32();
		mt.GenrandInt32();
		Assert.Equal(mt.GenrandInt32(), next[0]);
		Assert.Equal(next[0], next[1]);
	}

	[Fact]
	public void LoadWaitsWhileADialogIsOpen()
	{
		Fill(GameConfig.BattleMode.Normal);
		GameManager gm = Scene();
		CommonManager cm = SingleObject<CommonManager>.instance;
		// The dialog flag goes up after one frame. For the 60 frames after that, progress stays at
		// Start and nothing shows as connecting.
		StandIn.Frame();
		gm.isDialog = true;
		StandIn.Frames(60);
		Assert.Equal(GameManager.ProgressStartLoad.Start, gm.progress);
		Assert.False(cm.isConnect);

		// A dialog opened during the load: the load ends but stays queued and connecting until it closes.
		gm.isDialog = false;
		while (gm.progress != GameManager.ProgressStartLoad.MarkerMng) StandIn.Frame();
		StandIn.Frame();
		// One frame after the load reaches MarkerMng, the connecting text names that step.
		Assert.Equal("MarkerMng", cm.connectText);
		gm.isDialog = true;
		Load(gm);
		StandIn.Frames(5);
		Assert.True(cm.isConnect);
		gm.isDialog = false;
		StandIn.Frames(2);
		Assert.False(cm.isConnect);
	}

	[Fact]
	public void FirstFloorStartEffectChainsBonusThenStartsUpStatus()
	{
		// Passing true makes the single floor a bonus floor, which adds the rare-map chance effect
		// after the start effect.
		Fill(GameConfig.BattleMode.Normal, true);
		GameManager gm = Load(Scene());

		Assert.Equal("sys_0100_kaishi", LoadedName(gm, gm.container.panelHudUnderRoot));
		// Startup status is off while the start effect plays, stays off during the bonus effect,
		// and comes on within 120 frames after both.
		Assert.False(gm.isStartUpStatus);
		string bonus = null;
		// Watches PanelHudUnder for up to 120 frames until the bonus effect appears by name.
		for (int i = 0; i < 120 && bonus == null; i++) {
			StandIn.Frame();
			foreach (SpriteEffectController ef in gm.container.panelHudUnderRoot.GetComponentsInChildren<SpriteEffectController>()) {
				if (RootName(ef) == "sys_0108_raremap_chance") bonus = RootName(ef);
			}
		}
		Assert.NotNull(bonus);
		Assert.False(gm.isStartUpStatus);
		for (int i = 0; i < 120 && !gm.isStartUpStatus; i++) StandIn.Frame();
		Assert.True(gm.isStartUpStatus);
	}

	[Fact]
	public void FinishEffectWaitsInSlowTimeWhileBossesRemain()
	{
		// Two bosses give three enemies: the first two are bosses and the last is not.
		Fill(GameConfig.BattleMode.Normal, false, 2);
		GameManager gm = Load(Scene());
		CharacterUnit boss = gm.GetEmUnits()[0];
		// Waits for startup status so that the finish calls happen in a running battle.
		for (int i = 0; i < 120 && !gm.isStartUpStatus; i++) StandIn.Frame();

		// While another boss is still active, the finish call only slows time: isFinish stays off
		// and no effect is placed.
		gm.PlayFinishEffect(boss);
		Assert.True(gm.timeMng.isSlow);
		Assert.False(gm.timeMng.isFinish);
		Assert.Empty(gm.container.panelHudUnderRoot.GetComponentsInChildren<SpriteEffectController>());

		// With the second enemy deactivated, the finish call shows the last-hit effect. A repeated
		// call still leaves a single effect.
		gm.GetEmUnits()[1].gameObject.SetActive(false);
		gm.PlayFinishEffect(boss);
		gm.PlayFinishEffect(boss);
		SpriteEffectController[] finish = gm.container.panelHudUnderRoot.GetComponentsInChildren<SpriteEffectController>();
		Assert.Single(finish);
		Assert.Equal("sys_0074_last_hit_back", RootName(finish[0]));
		Assert.Equal(2025, finish[0].GetRenderQueue());
		Assert.True(gm.timeMng.isFinish && gm.isFinishBlind);
		int frames = 0;
		// Counts frames until isFinish clears, capped at 200; the blind flag must clear with it.
		for (; frames < 200 && gm.timeMng.isFinish; frames++) StandIn.Frame();
		Assert.False(gm.timeMng.isFinish || gm.isFinishBlind);
		// 0.2 s at the finish time's fifth of the speed: about 60 frames, not 12.
		Assert.InRange(frames, 55, 65);
	}

	[Fact]
	public void AHitStopEndsInUnscaledTimeAndAShakePutsTheScreenBack()
	{
		Fill(GameConfig.BattleMode.Normal);
		string lang = SingleObject<ExternalData>.instance.language.ToString().ToLower() + "/";
		// Replaces the start effect with one that carries a shake entry and a stop entry of 0.25,
		// both firing at 0.1 s. The shake's first value, 8, is the x offset asserted below.
		AssetBundleServer.Put(lang + "uxsprite/system", "sys_0100_kaishi", Effect("sys_0100_kaishi", "shakeh:8,0.4,0.1", "stop:0.25"));
		GameManager gm = Load(Scene());
		Transform screen = gm.container.zoomRoot;
		float home = screen.localPosition.x;

		// The hit stop shows as Time.timeScale at 0, and the effect gets up to 120 frames to reach
		// it.
		for (int i = 0; i < 120 && Time.timeScale != 0f; i++) StandIn.Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(home + 8f, screen.localPosition.x, 3);
		int stopped = 0;
		// The frames are counted while timeScale is 0, so the stop has to end on unscaled time:
		// 0.25 s at 60 frames a second is 15 frames, with one frame of slack either way.
		for (; stopped < 60 && Time.timeScale == 0f; stopped++) StandIn.Frame();
		Assert.InRange(stopped, 14, 16);
		// After ten more frames the shake is over and the zoom root is back at exactly its start
		// x.
		StandIn.Frames(10);
		Assert.Equal(home, screen.localPosition.x);
	}

	[Fact]
	public void AResumedBattleStartsOnTheFloorOfItsWave()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		// The floor Fill made becomes the first of three floors. The map put here replaces the one
		// Fill stored under the same bundle path and name.
		BattleMapData.Floor first = Fill(GameConfig.BattleMode.Normal);
		BattleMapData map = ScriptableObject.CreateInstance<BattleMapData>();
		BattleMapData.Floor second = new BattleMapData.Floor { isBonus = true };
		second.enemies.Add(StandIn.Prefab("second_floor_enemy", typeof(CharacterUnit)).GetComponent<CharacterUnit>());
		Status rock = new Status();
		second.gimmicks.Add(rock);
		map.floors.AddRange(new[] { first, second, new BattleMapData.Floor() });
		AssetBundleServer.Put(BattleMapData.GetBundlePath(cMissionId), BattleMapData.GetBundleName(cMissionId), map);
		// waveCount 1 resumes on the second floor, shown as "2/3", so the count starts at zero.
		ed.isInterrupted = true;
		ed.interruptedData = new ExternalData.InterruptedData { waveCount = 1 };
		GameManager gm = Load(Scene());

		Assert.Equal("2/3", gm.container.floorLabel.text);
		Assert.True(gm.mapManager.IsBonusMap());
		// Only the resumed floor's gimmick and enemy are loaded, not those of the first floor.
		Assert.Same(rock, Assert.Single(gm.gimmicks));
		Assert.Equal("second_floor_enemy(Clone)", Assert.Single(gm.GetEmUnits()).name);
	}

	[Fact]
	public void EachFrameTheBattleTurnsBillboardsToTheFrontAndDropsDeadOnes()
	{
		Fill(GameConfig.BattleMode.Normal);
		Load(Scene());
		// A one-second effect with one part of cellId -1 is wrapped in a SpriteEffectController
		// and played.
		SSController root = new GameObject("ef_board").AddComponent<SSController>();
		root.cachedSSTRPlayer.animeData = new SSAnimeData { length = 1f };
		SSPart billboard = Part("billboard", root.cachedTransform, -1f, Vector3.zero);
		SpriteEffectController ef = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(root);
		ef.PlayEffect();

		// The quaternion (0, 0, 0.5, 0.866) turns the controller about 60 degrees around z. One
		// frame later the billboard part's world rotation is back to identity.
		ef.cachedTransform.localRotation = new Quaternion(0f, 0f, 0.5f, 0.866f);
		StandIn.Frame();
		Assert.Equal(0f, billboard.cachedTransform.rotation.z, 3);
		Assert.Equal(1f, billboard.cachedTransform.rotation.w, 3);

		// Two frames after the controller is destroyed, the count in
		// SpriteControllerTests.CenterCountController reads zero.
		UnityEngine.Object.Destroy(ef.cachedGameObject);
		StandIn.Frames(2);
		Assert.Equal(0, SpriteControllerTests.CenterCountController.count);
	}

	[Fact]
	public void GimmickCollisionsComeFromTheNodeBonesAndMissingEffectsAreSkipped()
	{
		BattleMapData.Floor floor = Fill(GameConfig.BattleMode.Normal);
		// The gimmick effect has one cell of 40 by 20 and a node part scaled 0.5 by 0.25. Under
		// the node are three parts with cellId 0, -1 and 3.
		GameObject go = Effect("0010001");
		SSController root = go.GetComponent<SSController>();
		root.cellList.Add(new SSCell { size = new Vector2(40f, 20f) });
		SSPart node = Part("node", root.cachedTransform, -1f, Vector3.zero);
		node.cachedTransform.localScale = new Vector3(0.5f, 0.25f, 1f);
		Part("cell", node.cachedTransform, 0f, new Vector3(4f, 2f, 0f));
		Part("no_cell", node.cachedTransform, -1f, Vector3.zero);
		Part("bad_cell", node.cachedTransform, 3f, Vector3.zero);
		AssetBundleServer.Put("uxsprite/gimmick", "0010001", go);
		Status status = new Status();
		// Of the two map points, only one ends with an effect; nothing was put for the one with
		// effectId 9, and the load goes on without it.
		status.maps.Add(new MapPoint { folderId = 1, effectId = 1, position = new Vector2(320f, 480f), offsetType = OffsetType.Front });
		status.maps.Add(new MapPoint { folderId = 1, effectId = 9 });
		floor.gimmicks.Add(status);
		GameManager gm = Load(Scene());

		Assert.Single(gm.gimmickEffects);
		// The Front offset puts the effect at z -100, and it renders at the PanelCenter queue of
		// 3100.
		Assert.Equal(-100f, gm.gimmickEffects[0].cachedTransform.localPosition.z);
		Assert.Equal(3100, gm.gimmickEffects[0].GetRenderQueue());
		// There are three collisions, one per part under the node. The first scale, 20 by 5, is
		// the cell size 40 by 20 times the node scale 0.5 by 0.25.
		Assert.Equal(3, status.len);
		GCollision[] c = status.collision;
		Assert.Equal(new[] { 20f, 5f, 1f, 0.5f, 0.5f, 0.25f }, new[] { c[0].scale.x, c[0].scale.y, c[1].scale.x, c[1].scale.y, c[2].scale.x, c[2].scale.y });
		float screenHalf = SystemConfig.virtualScreenHeight * 0.5f;
		// The x of 2 is the cell part's x of 4 times the node's 0.5, counted in half screen
		// heights. The y adds 0.5, from the part's y of 2 times 0.25, to 88 and negates the sum.
		Assert.Equal(2f * screenHalf, c[0].point.x, 1);
		Assert.Equal(-(88f + 0.5f) * screenHalf, c[0].point.y, 1);
		Assert.Equal(-1f, c[0].up.y);
		// The node bone is hidden after its collisions are taken.
		Assert.False(gm.gimmickEffects[0].GetBoneNode("node").cachedGameObject.activeSelf);
	}
}

/*
 * Runs one battle from the command line. FillData puts master data, a three-chara deck, blank
 * effects, one gimmick and a two-floor map into ExternalData and AssetBundleServer, and BuildScene
 * makes the GameManager on a filled GameReferenceContainer. Run then calls StandIn.Frame while
 * gm.ondemand holds, printing each load step. After the load it prints effects and gimmick
 * collisions, waits for the battle status to start, and calls PlayFinishEffect twice with
 * different active boss counts. It then waits for the finish to end and makes a sumi line. One
 * HashSet carried through every PrintEffects call makes each effect print only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.MultiplayCode;
using GameBattle;
using Gimmick;
using SpriteStudioForUnity;
using UnityEngine;

/// <summary>
/// The battle: builds the battle scene (GameManager with its container, panels and prefabs), fills
/// ExternalData and the asset-bundle server with a small mission, deck and blank effects, loads
/// (the battle then plays its wave start), plays the finish effect and makes a sumi line.
/// </summary>
public static class BattleJob
{
	/// <summary>
	/// The same id goes into userInfo.missionId, the MissionInfo and the map's bundle path and
	/// name, so the battle finds all three under one mission.
	/// </summary>
	const int cMissionId = 1;

	public static void Run(string[] args)
	{
		// The mode comes from the second argument, matched case-insensitively, and is Normal when
		// there is none; Enum.Parse throws on a name that is not a BattleMode value.
		GameConfig.BattleMode mode = (GameConfig.BattleMode)Enum.Parse(typeof(GameConfig.BattleMode), args.Length > 1 ? args[1] : "Normal", true);
		FillData(mode);
		// Only Multi and League open a room, and only they get the ready reports at frame 20.
		bool shared = mode == GameConfig.BattleMode.Multi || mode == GameConfig.BattleMode.League;
		if (shared) {
			// The room is made for 2 players, which matches the two BattleStartReady calls in the
			// load loop.
			MultiplayServer.CreateRoom(20240501u, 2);
			MultiplayServer.Join(SingleObject<MultiplayManager>.instance);
		}
		GameManager gm = BuildScene();
		// Only Tower mode gets a friend boss boost, set after the scene exists and before the
		// first frame.
		if (mode == GameConfig.BattleMode.Tower) gm.friendBossBoost = new BattleCompute.BossBoost();
		CommonManager cm = SingleObject<CommonManager>.instance;
		// Passed to every PrintEffects call so an effect already printed is skipped later.
		HashSet<SpriteEffectController> seen = new HashSet<SpriteEffectController>();

		// One frame runs before the process type is printed.
		StandIn.Frame();
		Console.WriteLine("mode {0}: process {1}", mode, gm.process.GetType().Name);
		string step = null;
		int frame = 1;
		// frame counts from 1 and is still incremented after the last pass, so the load-end line
		// shows the first frame on which gm.ondemand was found false.
		for (; gm.ondemand; frame++) {
			StandIn.Frame();
			// connectText is printed only when it differs from the last printed value; the
			// assignment inside the call updates step as it prints.
			if (cm.connectText != step) Console.WriteLine("frame {0,3}: load step {1}", frame, step = cm.connectText);
			// At frame 20 both room members report ready, one BattleStartReady call per player.
			if (shared && frame == 20) {
				Console.WriteLine("frame {0,3}: both players report ready to the room", frame);
				MultiplayServer.BattleStartReady();
				MultiplayServer.BattleStartReady();
			}
		}
		Console.WriteLine("frame {0,3}: load end: turn order {1}, {2} units, floor {3}", frame, gm.turnRand, gm.GetAliveAllUnits().Count, gm.container.floorLabel.text);
		PrintEffects(gm, seen);
		// The second count sums MapPoint counts over all gimmick statuses; FillData gives the
		// first floor one Status with two MapPoints.
		Console.WriteLine("gimmick effects made: {0} of {1} map points (a missing effect is skipped)", gm.gimmickEffects.Count, gm.gimmicks.ConvertAll(g => g.maps.Count).Sum());
		foreach (Status status in gm.gimmicks) {
			foreach (GCollision c in status.collision) {
				Console.WriteLine("gimmick collision: point ({0:F1}, {1:F1}) scale ({2:F1}, {3:F1}) up ({4:F2}, {5:F2})", c.point.x, c.point.y, c.scale.x, c.scale.y, c.up.x, c.up.y);
			}
		}

		Console.WriteLine("wave start effect played by the battle at its load end (first floor, bonus floor)");
		// At most 300 frames are given for isStartUpStatus to turn true, so the run ends even if
		// it never does; new effects are printed on each frame.
		for (int i = 0; i < 300 && !gm.isStartUpStatus; i++) {
			StandIn.Frame();
			PrintEffects(gm, seen);
		}
		Console.WriteLine("battle status started: {0}", gm.isStartUpStatus);

		List<CharacterUnit> em = gm.GetEmUnits();
		// The first finish call runs while every enemy object is still active.
		gm.PlayFinishEffect(em[0]);
		Console.WriteLine("finish with {0} bosses active: slow {1}", gm.mapManager.GetActiveBossCount(), gm.timeMng.isSlow);
		// em[1] is switched off between the two calls so GetActiveBossCount can differ for the
		// second one; GetEmUnits must return at least two units, and FillData places three
		// enemies.
		em[1].gameObject.SetActive(false);
		gm.PlayFinishEffect(em[0]);
		Console.WriteLine("finish with {0} boss active: finish time {1}, blind {2}", gm.mapManager.GetActiveBossCount(), gm.timeMng.isFinish, gm.isFinishBlind);
		PrintEffects(gm, seen);
		int frames = 0;
		// Frames are counted while the finish time runs, with a cap of 600 so the loop always
		// ends.
		for (; frames < 600 && gm.timeMng.isFinish; frames++) StandIn.Frame();
		Console.WriteLine("finish effect ended after {0} frames (0.5 s at time scale {1}): finish time {2}, blind {3}", frames, GameBattle.TimeManager.cFinishScale, gm.timeMng.isFinish, gm.isFinishBlind);

		// The map position is read for the same unit whose transform the sumi line is made from.
		Vector3 mapPos = gm.GetSumiMapPosition(em[0]);
		SumiLine line = gm.CreateSumiLine(em[0].cacheTrans);
		Console.WriteLine("sumi line for {0} at map position ({1:F1}, {2:F1}): under {3}, position ({4:F1}, {5:F1})", em[0].name, mapPos.x, mapPos.y, line.cacheTransform.parent.name, line.cacheTransform.localPosition.x, line.cacheTransform.localPosition.y);
	}

	/// <summary>Master data, the deck, and the asset bundles: blank effects, a gimmick and the mission's map.</summary>
	static void FillData(GameConfig.BattleMode mode)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		ed.battleMode = mode;
		ed.userInfo.missionId = cMissionId;
		ed.missionInfos.Add(new MissionInfo { id = cMissionId, bgm = "BGM_battle_01" });
		ed.selectCharaIds.AddRange(new uint[] { 101, 102, 103 });
		// One array object is assigned to every float rank field, so a change through any field
		// shows in all of them.
		float[] ranks = { 0.1f, 0.2f, 0.3f };
		ed.playerParamInfo = new BattleCompute.PlayerParamInfo {
			AtkUpRanks = ranks, ScapeGoatRanks = ranks, AtkDownRanks = ranks, SlipRanks = ranks, ResistRanks = ranks, ReliefRanks = ranks,
			SpdUpRanks = ranks, SpdDownRanks = ranks, AdvUpRanks = ranks, AttrKillerRanks = ranks, BarrierRanks = new[] { 100, 200 }, maxBuffTurn = 9,
		};

		// The language prefix is the lower-cased language enum name plus a slash, so the start
		// effects below are put under a per-language path.
		string lang = ed.language.ToString().ToLower() + "/";
		// These four effects go under the common system path with a 0.5 s animation.
		foreach (string name in new[] { "sys_0018_mob_append", "sys_0019_mob_teleport", "sys_0074_last_hit_back", "sys_0099_sinobi_boost" }) {
			AssetBundleServer.Put("uxsprite/system", name, Effect(name, 0.5f));
		}
		// These four go under the language path with a 1 s animation.
		foreach (string name in new[] { "sys_0100_kaishi", "sys_0112_sentou_kaishi", "sys_0109_sinobi_start", "sys_0108_raremap_chance" }) {
			AssetBundleServer.Put(lang + "uxsprite/system", name, Effect(name, 1f));
		}
		AssetBundleServer.Put("uxsprite/gimmick", "0010001", Gimmick("0010001"));

		BattleMapData map = ScriptableObject.CreateInstance<BattleMapData>();
		// Only the first floor is a bonus floor and holds the gimmick and enemies; the second
		// floor added below is empty.
		BattleMapData.Floor floor = new BattleMapData.Floor { isBonus = true };
		Status rock = new Status();
		rock.maps.Add(new MapPoint { folderId = 1, effectId = 1, position = new Vector2(320f, 300f), offsetType = OffsetType.Center });
		rock.maps.Add(new MapPoint { folderId = 1, effectId = 2, position = new Vector2(100f, 100f), offsetType = OffsetType.Front });
		floor.gimmicks.Add(rock);
		foreach (string name in new[] { "boss_left", "boss_right", "mob" }) {
			CharacterUnit unit = StandIn.Prefab(name, typeof(CharacterUnit)).GetComponent<CharacterUnit>();
			// Two of the three units are bosses and one is not; all share one map position.
			unit.isBoss = name != "mob";
			unit.mapPosition = new Vector2(320f, 200f);
			floor.enemies.Add(unit);
		}
		map.floors.Add(floor);
		map.floors.Add(new BattleMapData.Floor());
		AssetBundleServer.Put(BattleMapData.GetBundlePath(cMissionId), BattleMapData.GetBundleName(cMissionId), map);
	}

	/// <summary>A blank effect: a sprite root with its player and the length of its animation.</summary>
	static GameObject Effect(string name, float length)
	{
		GameObject go = StandIn.Prefab(name, typeof(SSController));
		go.GetComponent<SSController>().cachedSSTRPlayer.animeData = new SSAnimeData { length = length };
		return go;
	}

	/// <summary>A blank gimmick: a "node" bone whose parts are its collisions (one with a cell, one without) and a "baseline" bone.</summary>
	static GameObject Gimmick(string name)
	{
		// A gimmick starts as a blank effect with a 1 s animation and gets one cell, so a cellId
		// of 0 refers to that cell and -1 to none.
		GameObject go = Effect(name, 1f);
		SSController root = go.GetComponent<SSController>();
		root.cellList.Add(new SSCell { size = new Vector2(40f, 20f) });
		SSPart node = Part("node", root.cachedTransform, -1f, Vector3.zero);
		// The node is scaled to half, which halves the world size of the two hit parts under it.
		node.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
		Part("hit_cell", node.cachedTransform, 0f, new Vector3(40f, 10f, 0f));
		Part("hit_round", node.cachedTransform, -1f, new Vector3(-40f, 0f, 0f));
		Part("baseline", root.cachedTransform, -1f, new Vector3(0f, -30f, 0f));
		return go;
	}

	/// <summary>
	/// Makes a bare SSPart under parent with the given cell id and local position.
	/// </summary>
	static SSPart Part(string name, Transform parent, float cellId, Vector3 position)
	{
		SSPart part = new GameObject(name, typeof(SSPart)).GetComponent<SSPart>();
		part.cellId = cellId;
		// worldPositionStays false keeps position as a local offset from the parent.
		part.cachedTransform.SetParent(parent, false);
		part.cachedTransform.localPosition = position;
		return part;
	}

	/// <summary>The battle scene: GameManager with its container of panels and roots, as the scene holds them.</summary>
	static GameManager BuildScene()
	{
		Transform uiRoot = new GameObject("UIRoot").transform;
		// The GameObject gets its container, viewer setting and page manager here, while
		// GameManager itself is added last.
		GameObject go = new GameObject("GameManager", typeof(GameReferenceContainer), typeof(BattleViewerSetting), typeof(BattlePageManager));
		go.transform.parent = uiRoot;
		GameReferenceContainer c = go.GetComponent<GameReferenceContainer>();
		// Render queues rise from the bottom layer up: MapEffectBack 1900, PanelBg 2000, Panel
		// 3000, PanelCenter 3100, PanelHudUnder 3300, PanelHud 3500, UnitPanel 3600, NoZoomPanel
		// 3700, OverPanel 3800.
		c.panel = Panel("Panel", go.transform, 3000);
		c.panelBg = Panel("PanelBg", c.panel.cachedTransform, 2000);
		c.panelCenter = Panel("PanelCenter", c.panel.cachedTransform, 3100);
		c.panelHudUnder = Panel("PanelHudUnder", c.panel.cachedTransform, 3300);
		c.panelHud = Panel("PanelHud", c.panel.cachedTransform, 3500);
		c.unitPanel = Panel("UnitPanel", c.panel.cachedTransform, 3600);
		c.noZoomPanel = Panel("NoZoomPanel", c.panel.cachedTransform, 3700);
		c.overPanel = Panel("OverPanel", c.panel.cachedTransform, 3800);
		// MapEffectBack hangs under PanelBg and starts below it, so map back effects draw before
		// the background panel.
		c.mapEffectBackRoot = Panel("MapEffectBack", c.panelBg.cachedTransform, 1900);
		c.panelRoot = c.panel.cachedTransform;
		c.panelBgRoot = c.panelBg.cachedTransform;
		c.panelCenterRoot = c.panelCenter.cachedTransform;
		c.panelHudUnderRoot = c.panelHudUnder.cachedTransform;
		c.panelHudRoot = c.panelHud.cachedTransform;
		// topRoot is the same transform as panelHudRoot, and zoomRoot the same as panelCenterRoot.
		c.topRoot = c.panelHud.cachedTransform;
		c.zoomRoot = c.panelCenter.cachedTransform;
		c.dropLabel = new GameObject("DropLabel", typeof(UILabel)).GetComponent<UILabel>();
		c.floorLabel = new GameObject("FloorLabel", typeof(UILabel)).GetComponent<UILabel>();
		c.helpMessage = new GameObject("HelpMessage", typeof(BattleHelpMessage)).GetComponent<BattleHelpMessage>();
		c.nextTap = new GameObject("NextTap", typeof(BattleHelpMessage)).GetComponent<BattleHelpMessage>();
		c.multiStampMenu = new GameObject("MultiStampMenu");
		c.AutoPlayPlateObject = new GameObject("AutoPlayPlate");
		c.SpeedPlateObject = new GameObject("SpeedPlate");
		c.vsLifeGauge = new GameObject("VsLifeGauge", typeof(VsLifeGauge)).GetComponent<VsLifeGauge>();
		c.lifeGauge = new GameObject("LifeGauge", typeof(LifeGauge)).GetComponent<LifeGauge>();
		c.vrRoot = new GameObject("VirtualRoot", typeof(VirtualRoot)).GetComponent<VirtualRoot>();
		c.sumiLinePrefab = StandIn.Prefab("SumiLine", typeof(SumiLine)).GetComponent<SumiLine>();
		// NGUI's root scales the virtual screen's pixels to 2 world units of height.
		uiRoot.localScale = Vector3.one * (2f / SystemConfig.virtualScreenHeight);
		// GameManager is added only after every container reference is set; Unity runs Awake
		// inside AddComponent, so the container is complete by then.
		return go.AddComponent<GameManager>();
	}

	static UIPanel Panel(string name, Transform parent, int renderQueue)
	{
		UIPanel panel = new GameObject(name, typeof(UIPanel)).GetComponent<UIPanel>();
		panel.cachedTransform.parent = parent;
		// Sets startingRenderQueue from the caller, and the parent from the caller too.
		panel.startingRenderQueue = renderQueue;
		return panel;
	}

	/// <summary>Prints each effect not printed yet, with its parent and render queue.</summary>
	static void PrintEffects(GameManager gm, HashSet<SpriteEffectController> seen)
	{
		// The true argument includes inactive effects.
		foreach (SpriteEffectController ef in gm.GetComponentsInChildren<SpriteEffectController>(true)) {
			SSController[] roots = ef.GetComponentsInChildren<SSController>(true);
			// The roots check runs before seen.Add, so an effect with no SSController yet is not
			// marked and can still be printed on a later call; HashSet.Add returns false for one
			// already printed.
			if (roots.Length == 0 || !seen.Add(ef)) continue;
			Console.WriteLine("  effect {0} under {1}, render queue {2}", roots[0].name, ef.cachedTransform.parent.name, ef.GetRenderQueue());
		}
	}
}

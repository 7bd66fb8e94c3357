/*
 * Builds the battle scene's sprite effects and runs its startup sequence. Small factory methods
 * call CreateEffect with a fixed effect name, a parent root and a render queue offset, and many of
 * them are handed to the battle managers as callbacks during loading. Awake publishes the
 * singleton and cached components, and Start sets up per-mode processing, network callbacks,
 * render queues and audio hooks before queuing StartLoad. RoutineUpdate pumps queued load routines
 * one at a time, but only after the opening wipe has finished and while no dialog is shown.
 * StartLoad initializes each manager in a fixed order, then StartBattle loads the map, units and
 * gimmick resources.
 */
using ExitGames.Client.MultiplayCode;

using Gimmick;

using BattleCompute;
using GameBattle;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class GameManager : MonoBehaviour {
#region Effect ==================================================================================

	/// <summary>
	/// 共鳴発動時のエフェクトを返す。
	/// </summary>
	SpriteEffectController CreateConnectMountEffect ()
	{
		return CreateEffect("sys_0120_kyoumei_effect", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}
	
	/// <summary>
	/// 共鳴発動時のキャラプレート用エフェクトを返す。
	/// </summary>
	SpriteEffectController CreateConnectPlateEffect ()
	{
		return CreateEffect("sys_0126_kyoumei_chara_eff", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
	}
	
	/// <summary>
	/// メムアイコンのエフェクトを返す。
	/// </summary>
	SpriteEffectController CreateMemInEffect ()
	{
		return CreateEffect("sys_0135_gauge_in", container.panelHudRoot, renderQueue_unitPanel + 100, Vector3.zero, true);
	}
	
	/// <summary>
	/// メム回復時のエフェクトを返す。
	/// </summary>
	SpriteEffectController CreateMemOutEffect ()
	{
		return CreateEffect("sys_0136_gauge_out", container.panelHudRoot, renderQueue_unitPanel + 100, Vector3.zero, true);
	}
	
	/// <summary>
	/// 「？」ゲージ表示エフェクトを返す。
	/// </summary>
	SpriteEffectController CreateOnSpeedGaugeEffect (BattleSpeedIcon icon)
	{
		// Parented to the icon's own transform rather than a shared panel root, so the effect
		// follows that icon.
		return CreateEffect("sys_0140_hatena_gauge", icon.cachedTransform, renderQueue_unitPanel + 100, Vector3.zero, true);
	}
	
	/// <summary>
	/// 奥義アタックアップ背景エフェクトを返す。
	/// </summary>
	SpriteEffectController CreateExAttackUpEffect ()
	{
		return CreateEffect("sys_0142_super_attack_back", container.panelCenterRoot, renderQueue_centerPanel, Vector3.forward * 10, true);
	}
	
	/// <summary>
	/// 有効なバフのエフェクトを生成し続ける。
	/// </summary>
	IEnumerator<GameObject> UpdateBuffEffect (CharacterUnit unit, SpriteController ctrl)
	{
		// The first step yields nothing, so no effect is created on the same step the routine is
		// started.
		yield return null;
		
		BuffStatus buff = unit.buff;
		
		// Both checks use Unity's object truth test, so the loop ends once the manager or the unit
		// is destroyed. Each step of the consumer yields one effect object per active buff, then a
		// null at the end of every pass over the buff list.
		while (_instance && unit) {
			foreach (IBuff b in buff) {
				if (b.isActive) {
					// The yielded value can be null when the effect name is unknown or creation
					// fails, so consumers must accept nulls.
					yield return CreateBuffEffect(ctrl, b.effect);
				}
			}
			yield return null;
		}
	}
	
	GameObject CreateBuffEffect (SpriteController ctrl, string effectName)
	{
		// Returns null without creating anything when the effect sprite creator does not recognize
		// the buff's effect name.
		if (!esc.IsEffect(effectName)) {
			return null;
		}
		
		SpriteEffectController effect = CreateEffect(effectName, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		
		if (!effect) {
			return null;
		}
		
		// Links the effect to the unit's sprite controller, and the effect removes itself once
		// playback ends, so the caller never has to destroy it.
		effect.parentLink = ctrl; 
		effect.SetPlayEndDestroy(true);
		effect.PlayEffect();
	
		return effect.cachedGameObject;
	}
	
	/// <summary>
	/// ヒット時のエフェクトを再生する処理。
	/// </summary>
	SpriteEffectController CreateHitTypeEffect (SpriteUserSettingManager.HitType hitType, Transform parent)
	{
		// The enum value is used as an index into both cHitEfNames and hitEfCount, so both arrays
		// must have an entry for every HitType.
		int n = (int)hitType;
		
		SpriteEffectController ef = CreateEffect(SpriteUserSettingManager.cHitEfNames[n], container.panelCenterRoot, renderQueue_centerPanel, -Vector3.forward, true);
		
		if (ef) {
			// The world position is copied from the hit target first, and then the local z is
			// moved by a further -1, so the final offset is relative to the target's position and
			// not to the panel origin.
			ef.cachedTransform.position  = parent.position;
			ef.cachedTransform.localPosition += -Vector3.forward;
			// The per-type counter is passed by ref so PlayEffectLabelNext can advance it between
			// hits of the same type. Start resets every counter to zero.
			ef.PlayEffectLabelNext(ref hitEfCount[n]);
		}
		
		return ef;
	}
	
	SpriteEffectController CreateStatusUpEffect (Transform trans)
	{
		SpriteEffectController ef = CreateEffect("sys_0040_up", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		// Unlike CreateHitTypeEffect, the result is used without a null check, so the effect name
		// must resolve.
		GameUtility.SetTransFakeIdentity(ef.cachedTransform, trans);
		return ef;
	}
	
	SpriteEffectController CreateStatusDownEffect (Transform trans)
	{
		SpriteEffectController ef = CreateEffect("sys_0041_down", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		GameUtility.SetTransFakeIdentity(ef.cachedTransform, trans);
		return ef;
	}
	
	
	/// <summary>
	/// ポイント設置エフェクト
	/// </summary>
	SpriteEffectController CreatePointMarkerEffect ()
	{
		return CreateEffect("sys_0095_commu_marker", container.panelCenterRoot, renderQueue_centerPanel + 4, Vector3.zero, true);
	}
	
	/// <summary>
	/// ポイント設置の波紋エフェクト
	/// </summary>
	SpriteEffectController CreatePointWaveEffect ()
	{
		return CreateEffect("sys_0096_commu_hamon", container.panelCenterRoot, renderQueue_bgPanel + 1, Vector3.back, true);
	}
	
	/// <summary>
	/// 配置場所を指定できるインターフェース表示エフェクト。
	/// </summary>
	SpriteEffectController CreateDeployFrontMarkerEffect ()
	{
		return CreateEffect("sys_0076_sinobi_marker_front", container.panelCenterRoot, renderQueue_centerPanel + 4, Vector3.zero, true);
	}
	
	/// <summary>
	/// 配置場所を指定できるインターフェース表示エフェクト。
	/// </summary>
	SpriteEffectController CreateDeployBackMarkerEffect ()
	{
		return CreateEffect("sys_0077_sinobi_marker_back", container.panelCenterRoot, renderQueue_bgPanel + 1, Vector3.back, true);
	}
	
	/// <summary>
	/// 味方のゴール到達エフェクト
	/// </summary>
	SpriteEffectController CreateArrivalEffect_Player (BattleSpeedIcon icon)
	{
		return CreateEffect("sys_0132_ally_goal_ninkai", icon.cachedTransform, renderQueue_unitPanel + 100, Vector3.zero, true);
	}
	
	/// <summary>
	/// 敵のゴール到達エフェクト
	/// </summary>
	SpriteEffectController CreateArrivalEffect_Enemy (BattleSpeedIcon icon)
	{
		return CreateEffect("sys_0133_enemy_goal_ninkai", icon.cachedTransform, renderQueue_unitPanel + 100, Vector3.zero, true);
	}
	
	/// <summary>
	/// フロアごとに応じた、始まりのエフェクト
	/// </summary>
	public void PlayWaveStartEffect()
	{
		// Four cases follow. On the first map without a bonus, the start effect plays and
		// StartUpStatus runs when it is destroyed. On the first map with a bonus, the start effect
		// plays, then a bonus effect plays, and only after that StartUpStatus runs. On a later
		// bonus map, only the bonus effect plays. On a later normal map, the start effect plays.
		// In both later cases no StartUpStatus callback is attached.
		bool isFirst = (mapManager.mapIndex == 0);
		bool isBonus = mapManager.IsBonusMap();
		
		floorEffect = (!isFirst && isBonus) ? CreateBonusEffect() : process.CreateStartEffect();
		
		if (isFirst) {
			if (isBonus) {
				// Inside the callback, floorEffect is replaced by the bonus effect, so the field
				// always refers to the effect currently playing.
				floorEffect.SetDestroyEndCallback(() => {
					floorEffect = CreateBonusEffect();
					floorEffect.PlayEffect();
					floorEffect.SetPlayEndDestroy(true);
					floorEffect.SetDestroyEndCallback(this.StartUpStatus);
				});
			} else {
				floorEffect.SetDestroyEndCallback(this.StartUpStatus);
			}
		}
		
		floorEffect.PlayEffect();
		floorEffect.SetPlayEndDestroy(true);
	}
	
	/// <summary>
	/// 勝利時のエフェクトを再生する。
	/// </summary>
	public void PlayFinishEffect(CharacterUnit unit)
	{
		// Bossが複数残っていれば、スローにしてreturn。
		if (1 < mapManager.GetActiveBossCount()) {
			timeMng.SetTime_Slow(true);
			
			return;
		}
	
		// finishEffectがあったらリターン (何もしない)。
		if (finishEffect) {
			return;
		}
		
		finishEffect = CreateEffect("sys_0074_last_hit_back", container.panelHudUnderRoot, renderQueue_bgPanel, Vector3.forward * 100, true);
		finishEffect.SetPlayEndDestroy(true);
		finishEffect.PlayEffect();
		finishEffect.SetOrderLayer(GameUtility.OrderLayer.Finish);
		// The destroy callback undoes the finish time mode and the blind that are switched on
		// right after, so both last exactly as long as the effect.
		finishEffect.SetDestroyEndCallback(() => {
			timeMng.SetTime_Finish(false);
			FinishEndBlind();
		});
		
		timeMng.SetTime_Finish(true);
		FinishBeginBlind();
	}
	
	/// <summary>
	/// 共鳴の先頭エフェクトを生成して再生する。
	/// </summary>
	SpriteEffectController CreateConnectAHeadEffect (CharacterUnit plateUnit)
	{
		SpriteEffectController ef = CreateEffect("sys_0125_kyoumei_ahead", container.panelHudRoot, renderQueue_unitPanel, Vector3.zero, true);
		// The effect is placed on the plate unit's transform and registered with that unit before
		// playing, so the unit holds a reference to its own lead effect.
		GameUtility.SetTransFakeIdentity(ef.cachedTransform, plateUnit.cacheTrans);
		plateUnit.SetAHeadConnectEffect(ef);
		ef.PlayEffect();
		
		return ef;
	}
#endregion

#region Unity Messages=========================================================================================================	
	//
	// Coroutines
	//

/// <summary>
/// ロードキューに積まれていたら読み込む。
/// </summary>
	IEnumerator RoutineUpdate ()
	{
		// GameManagerが居る間は、処理を継続。
		while (_instance) {

			// 読込待ちが残っている間
			if (0 < loadQueue.Count && wipe.isWipeInEnd) {

				// ダイアログが出ていない
				if (!isDialog) {
					// The head routine is stepped by hand and each Current is yielded to Unity, so
					// nested waits such as a yielded StartCoroutine are still honored.
					cm.ConnectOpen(ProgressCallback);
					while(loadQueue.Peek().MoveNext())
					    { yield return loadQueue.Peek().Current; }
				}
				// ダイアログが出ていない
				if (!isDialog) {
					// The head is only removed when no dialog is open. If a dialog appears during
					// loading, the finished routine stays queued. Its MoveNext keeps returning
					// false, so on a later frame the connect indicator just opens and closes again
					// before the routine is dequeued.
					loadQueue.Dequeue();
					cm.ConnectClose();
					cm.CloseLeagueMatching();
				}
			}
			yield return null;
		}
	}

/// <summary>
/// 読込コルーチンの受け渡し。
/// </summary>
/// <param name="load">読み込み時に渡すメソッドとか.</param>
	void AddLoadRoutine (IEnumerator load)
	{
		loadQueue.Enqueue (load);
	}

/// <summary>
/// メッセージウィンドウが閉じるのを待ってから「通信中アイコン」的な奴を開いて、
/// 読込コルーチンが存在する場合は、読んで、最後に「通信中アイコン」的な奴を閉じる処理。
/// </summary>
/// <param name="load">読み込み時に渡すメソッドとか.</param>
/// <returns>Yieldを返すやつ</returns>
	IEnumerator LoadCoroutine (IEnumerator load)
	{
		// Waits for any dialog to close both before and after running the load, so the connect
		// indicator is never closed while a dialog is showing.
		while (isDialog) {
			yield return null;
		}

		cm.ConnectOpen();
		
		if (load != null) {
			// Forwards each yielded value to Unity in the same way as RoutineUpdate, and a null
			// load simply opens and closes the indicator.
			while(load.MoveNext())
				{ yield return load.Current; }
		}
		
		while (isDialog) {
			yield return null;
		}
		
		cm.ConnectClose();
	}
#endregion

#region Load Routine ========================================================================

	void Awake ()
	{
		GameUtility.mirrorWorld = false;
		// RoutineUpdate and UpdateBuffEffect keep running only while this static reference remains
		// truthy.
		_instance = this;
		_container = GetComponent<GameReferenceContainer>();
		_viewer = GetComponent<BattleViewerSetting>();
	}
	
	void Start ()
	{
		isDialog = false;
		isFirstDisconnectCheck = true;
		ondemand = true;
		sendedGiveup = false;

		criAudioMng = SingleObject<CriAudioManager>.instance;
		
		ed.DamageReset();

		// The coroutine runs until its first yield right away. At that point the queue is empty,
		// so it only starts polling.
		StartCoroutine(RoutineUpdate());

		// 初期化
		for (int i = hitEfCount.Length - 1; 0 <= i; --i) {
			hitEfCount[i] = 0;
		}

		GameObject frame = SingleObject<ProjectManager>.instance.frameCameraObject;

		if (frame) {
			frame.SetActive(false);
		}
		
		// モード取得
		battleMode = ed.battleMode; // ExternalData
		switch (battleMode) 
		{
		case GameConfig.BattleMode.PvP:		process = new BattleProcessPvE();		break;
		case GameConfig.BattleMode.Multi:	process = new BattleProcessMulti();		break;
		case GameConfig.BattleMode.Tower:	process = new BattleProcessTower();		break;
		case GameConfig.BattleMode.League:	process = new BattleProcessLeague();	break;
		case GameConfig.BattleMode.Normal:
		default:							process = new BattleProcessSolo();		break;
		}
		
		unitPvPLength = 3;
		
		_bpMng = GetComponent<BattlePageManager>();
		
		helpMsg = container.helpMessage;
		nextTap = container.nextTap;
		multiStampMenu = container.multiStampMenu;
		tutorialMng = SingleObject<BattleTutorialManager>.instance;
		tutorialMng.cachedTransform.parent = cachedTransform;
		container.AutoPlayPlateObject.SetActive(updateAuto);
		
		// 通信系初期化
		container.vsLifeGauge.cachedGameObject.SetActive(false);
		// These factories use renderQueue_unitPanel, which is only assigned further down in Start,
		// so they must not be invoked before Start completes.
		container.vsLifeGauge.SetCreateMemoryEmitEffect(this.CreateMemInEffect, this.CreateMemOutEffect);
		
		// The cast avoids integer division. For example, 1920 / 1080 gives 1.777… as float but 1
		// as int.
		screenRate = (float)Screen.width / Screen.height;
		
		// デフォルトのレア度初期化。
		for (int i = 98; 0 <= i; --i) {
			dropRares[i] = 0;
		}

		_bpMng.battleDropCounts = dropRares;

		maxDamage =	new EntangledInt(0);								// 与えた最大ダメージ
		maxCombo =	new EntangledInt(0);									// 最大Combo数
		
		connecter = SingleObject<BattleInfoConnecter>.instance;
		connecter.SetReceiveCallBack(
				ReceiveInfo,			// 受信情報の処理。
				ReceiveNext,			// 次へ受信時の処理。
				ReceiveContinue,		// コンティニュー受信時の処理。
				ReceiveGameOver,		// GameOver受信時の処理。
				process.ReceiveMarker,	// 受信したマーカー情報の処理。
				process.ReceiveStamp	// 受信したスタンプ情報の処理。
			);
		
		connecter.Setup();
		connecter.SetGiveUpReceiveCallBack(ReceiveGiveup,ReceiveGiveUpCall);
		connecter.ThinkCall(() => process.thinkTime, t => process.thinkTime = t);
		connecter.cachedTransform.parent = cachedTransform;
		
		// マップマネージャー管理
		mapManager.Setup(
			this,
			ed,
			SingleObject<ResourceManager>.instance,
			SingleObject<AssetBundleResource.ABRManager>.instance,
			SingleObject<MapObjSpriteCreate>.instance
			);

		mapManager.SetDeck(GetMyUnits(), GetEmUnits());
		
		_collaboPrefix = mapManager.GetPrefixCollaboLabel();
		
		// 中断データセット
		if (ed.isInterrupted) {
			// The block below runs only if interruptedData is non-null after InterruptedSetUp, and
			// the wave count in StartBattle also falls back to 0 when it is null.
			interruptedData = null;

			process.InterruptedSetUp();
		}
		
		// クエストの達成目標を取得
		if (interruptedData != null) {
			MissionInfo mInfo = ed.GetMissionInfo(ed.userInfo.missionId);
			ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(mInfo.subMission);
			
			// Copies 25 condition values, indices 24 down to 0, from the interrupted data into the
			// new achievement info.
			for (int i = 24; 0 <= i; --i) {
				ed.subMissionAchievementInfo.SetAchievementValue((GameConfig.SubMissionConditionType)i, interruptedData.subMissions[i]);
			}
		}
		
		// InputManagerを生成
		InputManager.Create();
		InputManager.getInstance.SetVR (container.vrRoot);
		
		// ユニットIDを初期化
		unitCurrentUniqueId = 0;
		
		// ゲームシーン冒頭のウィンドウ用を初期化。
		wipe = new GameObject("wipe", typeof(BattleWipe)).GetComponent<BattleWipe>();
		
		// The wipe is parented under this manager and shares the main panel's layer so it draws in
		// the same view.
		GameUtility.SetTransIdentity(wipe.cacheTrans, cachedTransform);
		
		wipe.vrRoot = container.vrRoot;
		wipe.cacheObject.layer = container.panel.cachedGameObject.layer;
		// RoutineUpdate's isWipeInEnd check holds back every queued load until this wipe-in
		// finishes.
		wipe.WipeIn(0.1f);
		
		// リソースマネージャー管理
		srm = SingleObject<SpriteResourceManager>.instance;
		usc = SingleObject<UnitSpriteCreate>.instance;
		esc = SingleObject<EffectSpriteCreate>.instance;
		
		// レンダーキューの計算
		wipe.startRenderQueue = container.unitPanel.startingRenderQueue + 2000;
		renderQueue_bgPanel = container.panelBg.startingRenderQueue + 25;
		renderQueue_centerPanel = container.panelCenter.startingRenderQueue;
		renderQueue_topPanel = container.panel.startingRenderQueue + 50;
		renderQueue_hudUnderPanel = container.panelHudUnder.startingRenderQueue + 50;
		renderQueue_hudPanel = container.panelHud.startingRenderQueue + 50;
		renderQueue_unitPanel = container.unitPanel.startingRenderQueue + 50;
		
		// 逆行列
		invScreen = new Vector2(1f / SystemConfig.virtualScreenWidth, 1f / SystemConfig.virtualScreenHeight);
		
		// 地面エフェクトをカメラの一番奥に。
		if (container.mapEffectBackRoot) {
			GameUtility.SetOrderUIPanel(GameUtility.OrderLayer.Ground, container.mapEffectBackRoot);
		}
		
		viewLayer = container.panel.cachedGameObject.layer;
		
		// エフェクト初期化。
		esc.LoadLocalEffects();
		
		// デフォルト設定。
		GameUtility.DefaultSetting();
		CharacterUnitCompute.DefaultSetting();
		BuffStatus.DefaultSetting();
		
		if (tutorialMng.isTutorial) {
			BattleTutorialContents.DefaultSetting();
		}
		
		// スプライトのユーザーデータ用コールバック
		SpriteUserSettingManager.UserDataCallback userDataCallback = new SpriteUserSettingManager.UserDataCallback();
		
			userDataCallback.hit = delegate (string hit_se) {
			// Each hit sound gets a random factor between 0.8 and 1.2, so repeated hits do not
			// sound identical.
			audioMng.SEPlay(hit_se, ed.getSEVolume, Random.Range(0.8f, 1.2f), false);
		};
		
		userDataCallback.voice = delegate(string voice) {
			// Voices are skipped while IsTimeSpeed is true.
			if (!IsTimeSpeed) {
				audioMng.VoicePlay(voice, ed.getVoiceVolume, false);
			}
		};

		userDataCallback.se = delegate(string se) {
			audioMng.SEPlay(se, ed.getSEVolume, false);
		};
		
		userDataCallback.stop = delegate(float time) {
			GameStop(time);
		};
		
		userDataCallback.shake = delegate (float s, float c, float t) {
			// The shake strength is applied on both axes, and each axis of the second vector gets
			// its own random addition in 0–1. For example, c = 2 gives components between 2 and 3.
			screenMng.SetScreenShake(Vector2.one * s, new Vector2(c + Random.value, c + Random.value), t);
		};
		
		userDataCallback.shakeVertical = delegate (float s, float c, float t) {
			screenMng.SetScreenShake(Vector2.up * s, Vector2.up * c, t);
		};
		
		userDataCallback.shakeHorizon = delegate (float s, float c, float t) {
			screenMng.SetScreenShake(Vector2.right * s, Vector2.right * c, t);
		};

		SpriteUserSettingManager.SetUserDataCallback(userDataCallback);

		// バトルマネージャー管理
		if (bossBattleManager == null) {
			bossBattleManager = gameObject.AddComponent<BossBattleManager> ();
		}

		SetProgress (ProgressStartLoad.Start);
		// Queuing StartLoad last ensures everything Start sets up exists before RoutineUpdate
		// begins pumping it.
		AddLoadRoutine(StartLoad());
	}
	
	/// <summary>
	/// 読み込み処理のコルーチン。
	/// </summary>
	IEnumerator StartLoad ()
	{
			SetProgress(ProgressStartLoad.Sync);
			switch (battleMode)
			{
			case GameConfig.BattleMode.Normal:	// 通常プレイ
			case GameConfig.BattleMode.PvP:		// 対戦プレイ
			case GameConfig.BattleMode.Tower:	// バベルの塔
				// Solo-style modes draw an unseeded generator.
				rMT = new Utility.RandomMT(); // 種子を指定せずに乱数生成器を初期化。
				break;
			case GameConfig.BattleMode.Multi:	// マルチプレイ / ネットワークプレイヤー「同士」の協力。
			case GameConfig.BattleMode.League:	// 版権対決 / 
				// Multi and League seed from the shared multiplay seed, so peers with the same
				// seed draw the same sequence. They then wait each frame until the battle-start
				// sync is ready.
				rMT = new Utility.RandomMT(SingleObject<MultiplayManager>.instance.randomSeed);
				while (!connecter.isSync) {
					if (SingleObject<MultiplayManager>.instance.IsBattleStartSyncReady) {
						connecter.isSync = true;
					}
					yield return null;
				}
				break;
			}
			
			// The second generator is seeded from the first one's first draw, so it is just as
			// reproducible as rMT.
			pushRMT = new Utility.RandomMT(rMT.GenrandInt32());
			
			SetProgress(ProgressStartLoad.Setting); 
			
			// エフェクト読込
			yield return StartCoroutine(esc.SystemLoad());
			
			if (turnRand < 0) {
				// ターンランダムの判定
				IsTurnRandCheck();
			}
			
			// 体力ゲージの初期化
			currentHP =		new EntangledInt(0);
			currentMaxHP =	new EntangledInt(0);
			container.lifeGauge.SetLife(currentHP, currentMaxHP, 0);
			// In the tutorial the gauge floor is 1 instead of 0.
			container.lifeGauge.SetMinLife(tutorialMng.isTutorial ? 1 : 0);
			
			UpdateAutoIcon();
			UpdateSpeedIcon();
			
			process.Initialize();
			
			PlayBGM();
			
			// The yields between manager stages spread the setup over several frames, and
			// SetProgress records which stage is running.
			yield return null;
	
			// マーカーマネージャ
			SetProgress(ProgressStartLoad.MarkerMng);
			// The marker manager is initialized before the action and touch managers because both
			// take markerMng.GetMarker().
			markerMng.Initialize();
			markerMng.SetCreateBackUIArrowCall(() => CreateUIArrow(container.panelBgRoot, "06_yajirushi_bk"));
			markerMng.SetCreateFrontUIArrowCall(() => CreateUIArrow(container.panelRoot, "06_yajirushi_yellow"));
			markerMng.SetCreateBackUISArrowCall(() => CreateUIArrow(container.panelBgRoot, "06_yajirushi_kunai"));
			markerMng.SetCreateFrontBlockCall(() => CreateUIRangeBlock(container.panelCenter, renderQueue_centerPanel));
			markerMng.SetCreateBackBlockCall(() => CreateUIRangeBlock(container.panelBg, renderQueue_bgPanel));
			markerMng.SetCreatePolyLineCall(CreatePolyLine);
			
			yield return null;
	
			// アクションマネージャ
			SetProgress(ProgressStartLoad.ActionMng);
			actionMng.Initialize();
			// アクション
			actionMng.SetNoIconCutInEffectCreate(CreateNoIconCutInEffect);
			actionMng.SetCutInEffectCreate(CreateCutInEffect);
			actionMng.SetRareCutInEffectCreate(CreateRareCutInEffect);
			actionMng.SetSecretNormalCutInEffectCreate(CreateSecretNormalCutInEffect);
			actionMng.SetSecretCutInEffectCreate(CreateSecretCutInEffect);
			actionMng.SetCRIMovieCreate(CreateCRIMovieView);
			actionMng.SetChainEffectCreate(CreateChainEffect);
			actionMng.SetChainEnemyEffectCreate(CreateChainEnemyEffect);
			actionMng.SetFollowEffectCreate(CreateFollowEffect);
			actionMng.SetChainCutInEffectCreate(CreateChainCutInEffect);
			actionMng.SetCutInLabelCreate(CreateCutInLabel);
			
			actionMng.SetBlindControl(SkillBeginBlind, SkillEndBlind);
			actionMng.SetComboCallback(ComboBonus);
			
			actionMng.SetMarker(markerMng.GetMarker());
			actionMng.SetGimmickList(gimmicks);
			
			actionMng.SetGimmickCreate(CreateSkillGimmick);
			
			yield return null;
	
			// タッチマネージャ
			SetProgress(ProgressStartLoad.TouchMng);
			touchMng.Initialize();
			// アクション
			touchMng.SetAllDeck(GetAliveAllUnits());
			touchMng.SetHalfScreen(container.vrRoot.virtualHalfScreen);
			touchMng.SetHalfMap(halfScreen);
			touchMng.SetArea(touchArea);
			touchMng.SetMarker(markerMng.GetMarker());
			
			touchMng.SetCursorEffectCall(CreateCursorEffect);
			touchMng.SetFieldEffectCall(CreateSupportFieldEffect);
			touchMng.SetNoFieldEffectCall(CreateNoSupportFieldEffect);
			touchMng.SetChainLinkEffectCall(CreateChainLinkEffect);
			
			touchMng.SetSelectDeckCallBack(SelectUnitDeck);
			
			touchMng.SetFieldSkillLabelCreateCall(() => CreateFieldSkillLabel(container.panelRoot));
			
			touchMng.SetGimmicks(getGimmickList);
			touchMng.SetItemRangeData(ed.GetCircleData(8));
			
			touchMng.Reset();
			
			yield return null;
	
			// ラベルマネージャ
			SetProgress(ProgressStartLoad.LabelMng);
			labelMng.Initialize();
			// A false isHud builds on the zooming main panel, and a true one builds on the
			// non-zooming panel.
			labelMng.SetCreateDCLabelCall((isHud) => CreateDCLabel(isHud == false ? container.panel : container.noZoomPanel)); // noZoomPanelはHudだけ。
			labelMng.SetCreateDCSpriteCall(() => CreateDCSprite(container.noZoomPanel));
			labelMng.SetCreateTextureStringCall((isHud) => CreateTextureString(isHud == false ? container.panel : container.noZoomPanel));
			
			yield return null;
	
			// ウェーブマネージャ
			SetProgress(ProgressStartLoad.WaveMng);
			waveMng.Initialize();
			waveMng.SetMountWaveUnitCall(MountEmUnit);
			waveMng.SetMountUnitCall(u => MountMyUnit(u, true));
			waveMng.SetMountInCall(MoveInUnit);
			
			yield return null;
	
			// チェンジマネージャ
			SetProgress(ProgressStartLoad.ChangeMng);
			changeMng.Initialize();
			changeMng.SetInEffectCreateCall(CreateChangeEffect);
			changeMng.SetEndMountCall(ChangeEndMotion);
			
			yield return null;
	
			// クリアマネージャ
			SetProgress(ProgressStartLoad.ClearMng);
			clearMng.Initialize();

			clearMng.SetTouchInputCallBack(TouchClearConnect);
			clearMng.SetExitCallBack(ClearBattleExit);
			clearMng.SetLoopStartCallBack(() => nextTap.ViewMessage(BattleHelpMessage.MessageType.NextTap));
			
			clearMng.SetClearEffectCallBack(CreateClearEffect);
	
			// フェールマネージャ
			SetProgress(ProgressStartLoad.FailedMng);
			failedMng.Initialize();
			failedMng.SetFailedCallBack(ContinueBattle);
			failedMng.SetGiveUpCallBack(GiveUpBattleExit);
			failedMng.SetFailedEffectCallBack(CreateFailedEffect);
			
			yield return null;
	
			// スクリーンマネージャ
			SetProgress(ProgressStartLoad.ScreenMng);
			screenMng.Initialize();
			screenMng.SetRoot(container.zoomRoot);
			
			yield return null;
	
			// タイムマネージャ
			SetProgress(ProgressStartLoad.TimeMng);
			timeMng.Initialize();
			
			yield return null;
			
			// ブーストマネージャ
			SetProgress(ProgressStartLoad.BoostMng);
			boostMng.Initialize();
			boostMng.SetCreateEffect(CreateTowerBoostEffect);
			boostMng.BoostCheck(friendBossBoost);
			
			yield return null;
	
			// アイテムマネージャ
			SetProgress(ProgressStartLoad.ItemMng);
			itemMng.Initialize();
			itemMng.SetCreateImage(CreateItemSprite);
			itemMng.SetCreateShadow(() => CreateShadowEffect(container.panelCenterRoot));
			itemMng.SetCreateParticle(() => CreateParticle(container.panelCenter, renderQueue_centerPanel));
			itemMng.SetPointCallback(SetItemPoint);
			itemMng.SetCreateEmit(CreateItemEmitEffect);
			itemMng.SetCreateMount(CreateItemMountEffect);
			itemMng.SetCreateLevelUp(CreateItemLevelUpEffect);
			itemMng.SetCreateUse(CreateItemUseEffect);
			itemMng.SetCommit(process.UsePotion);
			itemMng.SetResult(process.GetPotion);
			
			yield return null;
	
			// 接続マネージャ
			SetProgress(ProgressStartLoad.ConnectMng);
			connectMng.Initialize();
			
			connectMng.SetCreateConnectEffect(CreateConnectMountEffect);
			connectMng.SetCreateConnectCutIn(CreateConnectCutInEffect);
			
			connectMng.SetCreateLabel(() => CreateConnectLabel(container.overPanel.cachedTransform));
			
			connectMng.SetCreateConnectLine(v => CreateConnectLine(v, container.panelCenterRoot, 1f, renderQueue_centerPanel));
			connectMng.SetCreateConnectPlateLine(v => CreateConnectLine(v, container.panel.cachedTransform, 0.5f, renderQueue_unitPanel));
			connectMng.SetCallConnectUIEffect(CreateConnectUIEffect);
			connectMng.SetCallConnectAHeadEffect(CreateConnectAHeadEffect);
			
			yield return null;
			
			// スタートロード
			yield return StartCoroutine(StartBattle());

			// 受信インターフェースに読込終了を連絡
			ondemand = false;
	}
	
	/// <summary>
	/// 戦闘シーンロード処理。
	/// </summary>
	IEnumerator StartBattle ()
	{
			// リソースを解放
			srm.ListClear();
			
			// ウェーブカウンタ
			waveMng.SetCount(interruptedData == null ? 0 : interruptedData.waveCount);
			
			// マップ管理
			SetProgress(ProgressStartLoad.MapManager);
			// After StartMap returns, the loop below also polls isFinishedLoadMap, so work that
			// continues past the coroutine is still awaited.
			yield return StartCoroutine(mapManager.StartMap(ed.userInfo.missionId, mapManager.StartLoadMap));
			
			while (!mapManager.isFinishedLoadMap) {
				yield return null;
			}

			// ミッションラベルの調整。
			UpdateMapFloorLabel();
			SetMapItem();
			
			// 必要な動画をオンデマンド読み込み。
			yield return StartCoroutine(OnDemandManager.LoadCriMovie(this));
			
			// バトルユニット
			SetProgress(ProgressStartLoad.Unit);
			yield return StartCoroutine(process.StartUp());
			
			// ギミックの読込リストに登録。
			SetGimmickLoadList();
			
			process.SetMapGimmick();

			// 読み込み。
			yield return StartCoroutine(srm.LoadAll());

			// Gimmick setup runs only after LoadAll, so the gimmick sprites registered just above
			// are already loaded.
			yield return StartCoroutine(LoadEndGimmick());

			process.LoadEnd();

			// Unused assets are released after every load step has finished.
			SingleObject<ExternalData>.instance.rm.UnloadUnusedAssets();
	}
#endregion
}

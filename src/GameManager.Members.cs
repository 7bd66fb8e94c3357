/*
 * Part of GameManager holding the battle's shared state and the small methods its managers call.
 * This part stores the scene references, the per-battle managers created with the object, battle
 * flags, the unit, drop and gimmick lists, and the progress stage. LateUpdate copies TimeManager's
 * scale into Time.timeScale, updates the screen shake and runs the shared controller update.
 * Helpers create widgets and effects on viewLayer under container panels. Units are placed in a
 * space centered on the field and shifted by centerTopScreenOffset.
 */
using ExitGames.Client.MultiplayCode;

using Gimmick;

using BattleCompute;
using GameBattle;

using System.Collections;
using System.Collections.Generic;

using SpriteStudioForUnity;
using UnityEngine;

public partial class GameManager : MonoBehaviour {
#region Members ==================================================================================

	/// <summary>
	/// 読込の段階 (通信中表示に出す)。
	/// </summary>
	public enum ProgressStartLoad {
		/// <summary>
		/// ProgressCallback shows ToString of the current value, so renaming a member changes the
		/// text on the connecting display.
		/// </summary>
		Start, Sync, Setting, MarkerMng, ActionMng, TouchMng, LabelMng, WaveMng, ChangeMng, ClearMng,
		FailedMng, ScreenMng, TimeMng, BoostMng, ItemMng, ConnectMng, MapManager, Unit,
	}

	static GameManager _instance;
	public static GameManager instance { get { return _instance; } }

	GameReferenceContainer _container;
	public GameReferenceContainer container { get { return _container; } }
	BattleViewerSetting _viewer;
	BattlePageManager _bpMng;

	Transform _cachedTransform;
	/// <summary>
	/// The transform is fetched on first access and again if the cached one fails Unity's null
	/// check.
	/// </summary>
	public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }
	/// <summary>
	/// These three are looked up from their singletons on every access, not stored.
	/// </summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	public AudioManager audioMng { get { return SingleObject<AudioManager>.instance; } }

	CriAudioManager criAudioMng;
	EffectSpriteCreate esc;
	SpriteResourceManager srm;
	UnitSpriteCreate usc;
	BattleWipe wipe;
	BattleInfoConnecter connecter;
	BattleTutorialManager tutorialMng;
	BossBattleManager bossBattleManager;
	BattleHelpMessage helpMsg;
	BattleHelpMessage nextTap;
	GameObject multiStampMenu;

	public readonly BattleMapManager mapManager = new BattleMapManager();
	public BattleProcess process { get; private set; }
	public readonly MarkerManager markerMng = new MarkerManager();
	public readonly ActionManager actionMng = new ActionManager();
	public readonly TouchManager touchMng = new TouchManager();
	public readonly LabelManager labelMng = new LabelManager();
	public readonly WaveManager waveMng = new WaveManager();
	public readonly ChangeManager changeMng = new ChangeManager();
	public readonly ClearManager clearMng = new ClearManager();
	public readonly FailedManager failedMng = new FailedManager();
	public readonly ScreenManager screenMng = new ScreenManager();
	public readonly TimeManager timeMng = new TimeManager();
	public readonly BoostManager boostMng = new BoostManager();
	public readonly BattleItemManager itemMng = new BattleItemManager();
	public readonly ConnectManager connectMng = new ConnectManager();

	public GameConfig.BattleMode battleMode { get; private set; }
	/// <summary>ダイアログが出ている間は読込を待つ</summary>
	public bool isDialog;
	bool isFirstDisconnectCheck;
	/// <summary>読込中 (受信側へ読込の終わりを知らせる)</summary>
	public bool ondemand { get; private set; }
	bool sendedGiveup;
	/// <summary>オートと倍速の設定</summary>
	public bool updateAuto;
	public bool IsTimeSpeed;
	/// <summary>スキル、決着の演出で画面を暗くしているか</summary>
	public bool isSkillBlind { get; private set; }
	public bool isFinishBlind { get; private set; }
	/// <summary>最初のフロアの始まりの演出が終わり、バトルが動き出したか</summary>
	public bool isStartUpStatus { get; private set; }

	readonly Queue<IEnumerator> loadQueue = new Queue<IEnumerator>();
	/// <summary>
	/// One counter for each hit effect name, indexed like cHitEfNames.
	/// </summary>
	readonly int[] hitEfCount = new int[SpriteUserSettingManager.cHitEfNames.Length];
	int unitPvPLength;
	int unitCurrentUniqueId;
	/// <summary>ターンの順番の乱数 (負なら未判定)</summary>
	public int turnRand { get; private set; } = -1;
	int viewLayer;
	int dropCount;
	int renderQueue_bgPanel;
	int renderQueue_centerPanel;
	int renderQueue_topPanel;
	int renderQueue_hudUnderPanel;
	int renderQueue_hudPanel;
	int renderQueue_unitPanel;
	float screenRate;
	Vector2 invScreen;

	public float ScreenHeight { get { return SystemConfig.virtualScreenHeight; } }
	public float invHeight { get { return 1f / ScreenHeight; } }
	/// <summary>マップの範囲 (仮想画面の幅とフィールドの高さ)</summary>
	public Rect mapArea { get { return new Rect(0f, 0f, SystemConfig.virtualScreenWidth, container.mapFieldHeight); } }
	/// <summary>
	/// Half the map size. For example, if the width were 640 and the field height 800, this would
	/// be (320, 400).
	/// </summary>
	Vector2 halfScreen { get { return mapArea.size * 0.5f; } }
	/// <summary>
	/// A rectangle of map size centered on the origin. With the example above, x runs from -320 to
	/// 320 and y from -400 to 400.
	/// </summary>
	Rect touchArea { get { return new Rect(-halfScreen.x, -halfScreen.y, mapArea.width, mapArea.height); } }
	/// <summary>フィールドの中心 (画面の上のHUDの分だけ下がる)</summary>
	Vector3 centerTopScreenOffset { get { return Vector3.up * ((ScreenHeight - container.mapFieldHeight) * 0.5f); } }

	/// <summary>今のフロアに置かれたギミック</summary>
	public readonly List<Status> gimmicks = new List<Status>();
	/// <summary>ギミックのエフェクト (LoadEndGimmick で作る)</summary>
	public readonly List<SpriteEffectController> gimmickEffects = new List<SpriteEffectController>();
	/// <summary>フレンドが持ってきたボスブースト</summary>
	public BossBoost friendBossBoost;
	readonly List<CharacterUnit> myUnits = new List<CharacterUnit>();
	readonly List<CharacterUnit> emUnits = new List<CharacterUnit>();

	/// <summary>
	/// One slot for each rarity from 1 to 99.
	/// </summary>
	readonly int[] dropRares = new int[99];
	readonly List<int> drops = new List<int>();
	readonly List<int> dropsFloor = new List<int>();
	readonly List<BattleItemCard> cards = new List<BattleItemCard>();

	EntangledInt maxDamage;
	EntangledInt maxCombo;
	EntangledInt currentHP;
	EntangledInt currentMaxHP;
	ExternalData.InterruptedData interruptedData;
	string _collaboPrefix;
	/// <summary>バトルの乱数 (協力・対戦では部屋の種子から、どの端末でも同じ)</summary>
	public Utility.RandomMT rMT { get; private set; }
	public Utility.RandomMT pushRMT { get; private set; }
	SpriteEffectController floorEffect;
	SpriteEffectController finishEffect;

	/// <summary>今の読込の段階</summary>
	public ProgressStartLoad progress { get; private set; }
#endregion

#region Unity Messages ==================================================================================

	/// <summary>
	/// 毎フレームの更新の後: バトルの時間の速さを反映し、画面を揺らし、正面向きのエフェクトを描き直す。
	/// </summary>
	void LateUpdate ()
	{
		// Applied after every Update, so the new scale affects the next frame's deltaTime.
		Time.timeScale = timeMng.timeScale;
		screenMng.UpdateShake();
		SpriteController.LastUpdateController();
	}
#endregion

#region Load ==================================================================================

	void SetProgress (ProgressStartLoad p)
	{
		progress = p;
	}

	/// <summary>
	/// 通信中表示に今の読込の段階を出す。
	/// </summary>
	void ProgressCallback ()
	{
		cm.connectText = progress.ToString();
	}

	/// <summary>
	/// ターンの順番を、バトルの乱数で決める (協力・対戦ではどの端末でも同じ)。
	/// </summary>
	void IsTurnRandCheck ()
	{
		// Takes the lowest bit of one 32-bit draw, giving 0 or 1. This consumes a value from rMT,
		// so every device must call it at the same point to keep later draws in step.
		turnRand = (int)(rMT.GenrandInt32() & 1u);
	}

	void UpdateAutoIcon ()
	{
		container.AutoPlayPlateObject.SetActive(updateAuto);
	}

	void UpdateSpeedIcon ()
	{
		container.SpeedPlateObject.SetActive(IsTimeSpeed);
	}

	/// <summary>
	/// ミッションのBGMを流す。
	/// </summary>
	void PlayBGM ()
	{
		criAudioMng.Play(ed.GetMissionInfo(ed.userInfo.missionId).bgm, ed.getBGMVolume, 1f, true);
	}

	/// <summary>
	/// フロアの表示 (今のフロア / フロア数) 。
	/// </summary>
	void UpdateMapFloorLabel ()
	{
		// For example, with mapIndex 0 and 5 floors this shows the prefix followed by "1/5".
		container.floorLabel.text = _collaboPrefix + (mapManager.mapIndex + 1) + "/" + mapManager.map.floors.Count;
	}

	/// <summary>
	/// マップに出すドロップ数。
	/// </summary>
	void SetMapItem ()
	{
		// "D2" pads to at least two digits: 7 shows as "07" and 123 as "123".
		container.dropLabel.text = dropCount.ToString("D2");
	}

	/// <summary>
	/// 今のフロアのギミックのエフェクトを読込リストに積む。
	/// </summary>
	void SetGimmickLoadList ()
	{
		// Every map point of every gimmick on the current floor is queued to EffectSpriteCreate.
		foreach (Status status in mapManager.floor.gimmicks) {
			foreach (MapPoint map in status.maps) {
				esc.AddLoadGimmick(map);
			}
		}
	}

	/// <summary>
	/// 置かれたギミックごとにエフェクトと当たり判定を作る。
	/// </summary>
	IEnumerator LoadEndGimmick ()
	{
		foreach (Status status in gimmicks) {
			// Each gimmick waits for the previous one to finish, and the created effects are
			// appended to gimmickEffects.
			yield return StartCoroutine(CreateMapGimmickEffect(status, gimmickEffects.AddRange));
		}
	}

	/// <summary>
	/// ギミックのコントローラーを、マップに置いた位置とレイヤーで描き直す。
	/// </summary>
	void SSControllerMapTransfer (SSController c)
	{
		c.SetLayer(viewLayer);
		c.UpdateMesh();
	}

	public List<CharacterUnit> GetMyUnits () { return myUnits; }
	public List<CharacterUnit> GetEmUnits () { return emUnits; }

	public List<CharacterUnit> GetAliveAllUnits ()
	{
		// FindAll with the Unity bool check drops destroyed units, and a new list is built on each
		// call.
		List<CharacterUnit> units = myUnits.FindAll(u => u);
		units.AddRange(emUnits.FindAll(u => u));
		return units;
	}
#endregion

#region UI ==================================================================================

	/// <summary>
	/// parent の下に表示レイヤーのウィジェットを作る。
	/// </summary>
	T CreateWidget<T> (Transform parent, bool active) where T : UIWidget
	{
		// The GameObject is created already carrying the widget component, then parented, layered
		// and activated or hidden.
		T widget = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
		widget.cachedTransform.SetTransIdentity(parent);
		widget.cachedGameObject.layer = viewLayer;
		widget.cachedGameObject.SetActive(active);
		return widget;
	}

	UITexture CreateUITexture (Transform parent, bool active) { return CreateWidget<UITexture>(parent, active); }
	UISprite CreateCommonUISprite (Transform parent) { return CreateWidget<UISprite>(parent, false); }

	UISprite CreateUIArrow (Transform parent, string spriteName)
	{
		UISprite sprite = CreateCommonUISprite(parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	UITexture CreateUIRangeBlock (UIPanel panel, int renderQueue)
	{
		// NGUI の描画順はパネルの開始キュー + depth。
		UITexture tex = CreateUITexture(panel.cachedTransform, false);
		// For example, startingRenderQueue 3000 and renderQueue 3005 give depth 5.
		tex.depth = renderQueue - panel.startingRenderQueue;
		return tex;
	}

	UILabel CreateFieldSkillLabel (Transform parent) { return CreateWidget<UILabel>(parent, false); }
	UILabel CreateConnectLabel (Transform parent) { return CreateWidget<UILabel>(parent, false); }

	/// <summary>
	/// アイテムの画像。
	/// </summary>
	UISprite CreateItemSprite ()
	{
		// Created hidden, because CreateCommonUISprite passes false.
		return CreateCommonUISprite(container.panelHudUnderRoot);
	}
#endregion

#region Callbacks ==================================================================================

	/// <summary>
	/// 最初のフロアの始まりの演出が終わったら、バトルを動かし始める。
	/// </summary>
	void StartUpStatus ()
	{
		isStartUpStatus = true;
	}

	void FinishBeginBlind () { isFinishBlind = true; }
	void FinishEndBlind () { isFinishBlind = false; }
	void SkillBeginBlind () { isSkillBlind = true; }
	void SkillEndBlind () { isSkillBlind = false; }

	/// <summary>
	/// time 秒だけバトルを止める (ヒットストップ)。
	/// </summary>
	void GameStop (float time)
	{
		// A new stop replaces any running one.
		timeMng.SetTime_Stop(time);
	}

	void ReceiveInfo () { isFirstDisconnectCheck = false; }
	void ReceiveNext () { TouchClearConnect(); }
	void ReceiveContinue () { ContinueBattle(); }
	/// <summary>
	/// A game-over message exits the battle the same way as a give-up.
	/// </summary>
	void ReceiveGameOver () { GiveUpBattleExit(); }
	void ReceiveGiveup () { GiveUpBattleExit(); }
	void ReceiveGiveUpCall () { sendedGiveup = true; }

	/// <summary>
	/// フロアの敵を出す。
	/// </summary>
	void MountEmUnit ()
	{
		foreach (CharacterUnit prefab in mapManager.floor.enemies) {
			CharacterUnit unit = Instantiate(prefab);
			// The enemy records the index of the floor it was placed on.
			unit.wIndex = mapManager.mapIndex;
			unit.cacheTrans.SetTransIdentity(container.panelCenterRoot);
			// The map position is shifted so the field center becomes the origin, then the top HUD
			// offset is added. For example, with halfScreen (320, 400), a mapPosition of (320,
			// 400) lands at the field center offset.
			unit.cacheTrans.localPosition = (Vector3)(unit.mapPosition - halfScreen).FlipY() + centerTopScreenOffset;
			unit.gameObject.SetActive(true);
			emUnits.Add(unit);
		}
	}

	/// <summary>
	/// 味方を出撃させる (effect なら召還エフェクトを出す)。
	/// </summary>
	void MountMyUnit (CharacterUnit unit, bool effect)
	{
		unit.cacheTrans.SetTransIdentity(container.panelCenterRoot);
		unit.gameObject.SetActive(true);
		// Added to myUnits whether or not the effect is created. The effect is attached to the
		// unit's transform and destroys itself when playback ends.
		myUnits.Add(unit);
		if (effect) {
			SpriteEffectController ef = CreateMountEffect(unit, unit.cacheTrans);
			if (ef) {
				ef.SetPlayEndDestroy(true);
				ef.PlayEffect();
			}
		}
	}

	/// <summary>
	/// 味方が瞬間移動でフィールドに入る。
	/// </summary>
	void MoveInUnit ()
	{
		foreach (CharacterUnit unit in myUnits) {
			// One teleport effect for each unit in myUnits. An effect that fails to create is
			// skipped.
			SpriteEffectController ef = CreateTeleportEffect();
			if (ef) {
				ef.cachedTransform.SetTransFakeIdentity(unit.cacheTrans);
				ef.SetPlayEndDestroy(true);
				ef.PlayEffect();
			}
		}
	}

	/// <summary>
	/// 交代したユニットを待機の動きに戻す (タッチの選択を解く)。
	/// </summary>
	void ChangeEndMotion () { touchMng.Reset(); }

	/// <summary>
	/// クリア後のタッチで、次へのメッセージを閉じる。
	/// </summary>
	void TouchClearConnect () { nextTap.gameObject.SetActive(false); }

	/// <summary>
	/// クリアしてバトルを出る (中断データは要らなくなる)。
	/// </summary>
	void ClearBattleExit () { ed.isInterrupted = false; }

	/// <summary>
	/// 失敗から体力を戻して続ける。
	/// </summary>
	void ContinueBattle ()
	{
		// Restores HP to the stored maximum and refreshes the gauge with the new value.
		currentHP.value = currentMaxHP.value;
		container.lifeGauge.SetLife(currentHP, currentMaxHP, currentHP.value);
	}

	/// <summary>
	/// ギブアップしてバトルを出る。
	/// </summary>
	void GiveUpBattleExit ()
	{
		// Marks the give-up as sent and clears the interrupted flag so no resume data remains.
		sendedGiveup = true;
		ed.isInterrupted = false;
	}

	/// <summary>
	/// コンボが続いたら最大コンボ数を更新する。
	/// </summary>
	void ComboBonus (int combo)
	{
		// The value only ever increases, so a shorter combo leaves it unchanged.
		if (maxCombo.value < combo) {
			maxCombo.value = combo;
		}
	}

	/// <summary>
	/// スキルで出たギミックを置き、エフェクトと当たり判定を作る。
	/// </summary>
	void CreateSkillGimmick (Status status)
	{
		gimmicks.Add(status);
		// Unlike LoadEndGimmick, the effect coroutine is started and not waited on. The gimmick is
		// listed before its effects exist.
		StartCoroutine(CreateMapGimmickEffect(status, gimmickEffects.AddRange));
	}

	/// <summary>
	/// タッチで選んだデッキに、出撃エフェクトを出す。
	/// </summary>
	void SelectUnitDeck ()
	{
		SpriteEffectController ef = CreateSortiePressEffect();
		if (ef) {
			ef.SetPlayEndDestroy(true);
			ef.PlayEffect();
		}
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	List<Status> getGimmickList () { return gimmicks; }

	/// <summary>
	/// アイテムを取ったら、ドロップ数の表示を直す。
	/// </summary>
	void SetItemPoint () { SetMapItem(); }
#endregion
}

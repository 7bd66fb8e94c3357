/*
 * Wraps one SpriteStudio SSController root and its SSTRPlayer in a MonoBehaviour for subclasses to
 * build on. SetRoot and InitRoot attach the root and reapply the cached render queue, sorting
 * order, layer and visibility, so those setters work before or after a root exists. DefaultUpdate,
 * called by subclasses, makes pause follow the parentLink chain and applies the stop-to-hide and
 * stop-to-destroy flags. String events from the root pass through FunctionUserData to
 * SpriteUserSettingManager, which reaches back through the callback setters and invokers below. A
 * static list keeps billboard controllers updated through LastUpdateController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SpriteStudioForUnity;
using GameBattle;

/// <summary>
/// SpriteStudio再生コンポーネント
/// 派生すると演出が汚くなるのでコンポジットにする
/// </summary>
public abstract class SpriteController : MonoBehaviour, SpriteUserSettingManager.ICallObject
{
	/// <summary>正面に回転するノード名</summary>
	const string cBillBoardNode = "billboard";


	/// <summary>コントローラーのルート</summary>
	protected SSController root;
	/// <summary>キャッシュされたトランスフォーム</summary>
	Transform _cachedTransform;
	/// <summary>キャッシュされたゲームオブジェクト</summary>
	GameObject _cachedGameObject;
	/// <summary>キャッシュされたレンダリングキュー</summary>
	protected int _renderQueue
	{
		get;
		private set;
	}
	/// <summary>キャッシュされたソートレイヤー</summary>
	protected int _order
	{
		get;
		private set;
	}

	/// <summary>プレイヤー</summary>
	protected SSTRPlayer player;
	/// <summary>表示・非表示コントロール</summary>
	bool showCtrl = true;
	/// <summary>表示・非表示コントロール</summary>
	bool enable = true;
	/// <summary>オフセット</summary>
	public Vector3 makeOffset = Vector3.zero;
	/// <summary>停止したら非表示</summary>
	bool stopDisable;
	/// <summary>停止したら破棄</summary>
	bool playDestroy;
	/// <summary>破棄時のコールバック</summary>
	Action destroyEndCall;
	/// <summary>残りヒット数</summary>
	protected int hitCount;
	/// <summary>稀かどうか</summary>
	protected bool rare;

	/// <summary>正面に回転するモードか</summary>
	protected bool centerMode;


	/// <summary>親との連結</summary>
	SpriteController _parentLink;
	/// <summary>
	/// Assigning the controller to itself is ignored; DefaultUpdate also stops walking if the chain
	/// leads back to this controller.
	/// </summary>
	public SpriteController parentLink
	{
		get
		{
			return _parentLink;
		}

		set
		{
			if (value != this)
			{
				_parentLink = value;
			}
		}
	}

	string[] _voices;

	/// <summary>声取得</summary>
	public string getVoice
	{
		get
		{
			// A null or empty voice list gives null. One entry is returned as is; otherwise one is
			// picked at random. All spaces are removed in both cases.
			if (_voices == null) return null;
			int len = _voices.Length;
			switch (len)
			{
			case 0: return null;
			case 1: return _voices[0].Replace(" ",string.Empty);
			// Random.Range with ints excludes the maximum, so for three voices the index is 0, 1
			// or 2.
			default: return _voices[UnityEngine.Random.Range(0, len)].Replace(" ", string.Empty);
			}
		}
	}

	/// <summary>声設定</summary>
	public void SetVoice(params string[] voices)
	{
		// The array is kept by reference.
		_voices = voices;
	}

	/// <summary>表示・非表示操作</summary>
	public bool show
	{
		get
		{
			return showCtrl;
		}
		set
		{
			// Setting show keeps the current enable flag, and the root is visible only when both
			// are true. For example, show true after SetActive(false) stays hidden while show
			// still reads true.
			ShowUpdate(value, enable);
		}
	}

	/// <summary>ルートデータの取得</summary>
	public bool isRoot
	{
		get
		{
			return root != null;
		}
	}
	
	/// <summary>
	/// Both flags are stored even with no root, so SetRoot can apply them later.
	/// </summary>
	void ShowUpdate(bool show ,bool enable)
	{
		this.showCtrl = show;
		this.enable = enable;
		if (root)
		{
			root.show = show && enable;
		}
	}
	
	//targetMask用
	SpriteUserSettingManager.ICallObject[] targets;
	public SpriteUserSettingManager.ICallObject[] getTargets { get { return targets; } }
	
	public void SetTarget(params SpriteUserSettingManager.ICallObject[] target)
	{
		// Replaces the whole list; SetOtherTarget appends instead.
		targets = target;
	}
	
	public void SetOtherTarget(params SpriteUserSettingManager.ICallObject[] others)
	{
		if (others == null) return;
		if (targets == null)
		{
			// With no current targets, the passed array itself becomes the list.
			targets = others;
			return;
		}

		int ol = others.Length;
		if (ol == 0) return;
		
		int tl = targets.Length;
		// Example: two targets and one other give a length-3 array with the other at index 2; the
		// old array is left unchanged.
		SpriteUserSettingManager.ICallObject[] concatenate = new SpriteUserSettingManager.ICallObject[tl + ol];
		for (int i = tl - 1; 0 <= i; --i)
		{
			concatenate[i] = targets[i];
		}

		for (int i = ol - 1; 0 <= i; --i)
		{
			concatenate[tl + i] = others[i];
		}
		targets = concatenate;
	}
	
	/// <summary>
	/// キャッシュされたトランスフォーム
	/// </summary>
	/// <returns></returns>
	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = GetComponent<Transform>();
			}
			
			return _cachedTransform;
		}
	}

	/// <summary>
	/// キャッシュされたGameObject
	/// </summary>
	public GameObject cachedGameObject
	{
		get
		{
			if (_cachedGameObject == null)
			{
				_cachedGameObject = gameObject;
			}
			
			return _cachedGameObject;
		}
	}

	/// <summary>
	/// 再生時間取得
	/// </summary>
	/// <returns>再生時間</returns>
	public float GetPlayTime()
	{
		// These player wrappers return 0 or false when no root has been set.
		return player ? player.getTime : 0f;
	}

	/// <summary>
	/// 再生時間(割合)取得
	/// </summary>
	public float GetPlayTimeT()
	{
		return player ? player.getT : 0f;
	}

	public void Pause(bool pause)
	{
		if (player)
		{
			player.pause = pause;
		}
	}

	public void Stop()
	{
		if (player) player.Stop();
	}

	/// <summary>
	/// ポーズ判定
	/// </summary>
	/// <returns>true ポーズ中</returns>
	public bool isPause()
	{
		return player ? player.pause : false;
	}

	/// <summary>
	/// 再生中かの判定
	/// </summary>
	/// <returns></returns>
	public virtual bool isPlay()
	{
		return player && !player.stop;
	}

	/// <summary>
	/// 再生速度を切り替える
	/// 
	/// </summary>
	/// <param name="speed"></param>
	public void SetPlaySpeed(float speed)
	{
		if (!player) return;
		player.playSpeed = speed;
	}

	/// <summary>再生時間のコントロールを自動から補間に変更</summary>
	public void SetLerpPlayer(float lerpT)
	{
		if (!player) return;
		player.SetPlayType(SSTRPlayer.PlayType.Lerp);
		player.SetLerpT(lerpT);
	}

	/// <summary>再生時間のコントロールを自動から親に変更</summary>
	public void SetSyncPlayer(SpriteController parent)
	{
		if (!player) return;
		player.SetPlayType(SSTRPlayer.PlayType.Sync);
		// The parent's player is null unless the parent already has a root.
		player.SetSyncParent(parent.player);
	}

	/// <summary>再生時間のコントロールを自動に変更</summary>
	public void ResetSyncPlayer()
	{
		// Restores the same defaults PoolCache sets: Normal mode with no sync parent.
		if (!player) return;
		player.SetPlayType(SSTRPlayer.PlayType.Normal);
		player.SetSyncParent(null);
	}

	/// <summary>再生中でも非表示にする</summary>
	public virtual void SetActive(bool enable)
	{
		// Changes only enable; the flag set through show is kept.
		ShowUpdate(showCtrl, enable);
	}

	/// <summary>エフェクト停止後に破棄する</summary>
	public void SetPlayEndDestroy(bool destroy)
	{
		playDestroy = destroy;
	}

	/// <summary>エフェクト破棄後 実行</summary>
	public void SetDestroyEndCallback(Action callback)
	{
		destroyEndCall = callback;
	}
	
	/// <summary>停止後に非表示にする</summary>
	public void SetStopDisable(bool disable)
	{
		stopDisable = disable;
	}

	/// <summary>非表示でない場合はfalse</summary>
	public virtual bool isActive
	{
		get
		{
			// Reports the enable flag from SetActive, not the show flag or the root's visibility.
			return enable;
		}
	}

	public void InitRoot(SSController root)
	{
		// A null root is ignored and leaves the current root in place.
		if (root == null) return;
		enabled = true;
		Transform t = root.cachedTransform;
		// The root becomes a child placed at this object's origin with unit scale and no rotation.
		t.parent = cachedTransform;
		t.localPosition= Vector3.zero;
		t.localScale = Vector3.one;
		t.localRotation = Quaternion.identity;
		SetRoot(root);
	}
	
	public void SetRoot(SSController root)
	{
		if (root == null) return;
		if (this.root != null)
		{
			// The previous root's game object is destroyed when it is replaced.
			Destroy(this.root.cachedGameObject);
		}
		this.root = root;
		
		// Hooks the root's string events to FunctionUserData and copies the cached settings, so
		// values set before a root existed still take effect.
		root.OnStringEvent = this.FunctionUserData;
		root.SetRenderQueue(_renderQueue);
		root.SetSortingOrder(_order);
		root.SetLayer(cachedGameObject.layer);
		root.show = show && enable;
		player = root.cachedSSTRPlayer;
	}

	public void SetLayer(int layer)
	{
		cachedGameObject.layer = layer;
		if (root)	root.SetLayer(layer);
	}

	/// <summary>
	/// レンダリングキューの設定
	/// </summary>
	public void SetRenderQueue(int renderQueue)
	{
		if (root)
		{
			// Stored even without a root; SetRoot applies it later.
			root.SetRenderQueue(renderQueue);
		}
		_renderQueue = renderQueue;
	}

	/// <summary>
	/// レンダリングキューの取得
	/// </summary>
	public int GetRenderQueue()
	{
		return _renderQueue;
	}

	/// <summary>
	/// ソートレイヤーの設定
	/// </summary>
	public void SetOrderLayer(GameBattle.GameUtility.OrderLayer layer)
	{	 
		// The enum is converted here, so GetOrderLayer returns the numeric value, not the enum.
		_order = GameBattle.GameUtility.GetOrderLayerValue(layer);
		if (root)
		{
			root.SetSortingOrder(_order);
		}
	}

	/// <summary>
	/// ソートレイヤーの設定の取得
	/// </summary>
	public int GetOrderLayer()
	{
		return _order;
	}

	/// <summary>
	/// ボーンの位置LRの取得
	/// 
	/// </summary>
	/// <param name="names"></param>
	/// <returns></returns>
	public SSPart GetBoneNode(params string[] names)
	{
		if (!root) return null;
		// Names are tried in the order given, each compared case-insensitively with every part.
		// The first name that matches any part wins, even if a later name matches an earlier part.
		foreach (var s in names)
		{
			foreach (SSPart sp in root.partList)
			{
				if (string.Compare(sp.name, s, true) == 0)
				{
					return sp;
				}
			}
		}
		return null;
	}

	/// <summary>アニメーションデータの取得</summary>
	/// <returns></returns>
	public List<string> GetAnimationNameList()
	{
		// Labels are bracketed by "_start" and "_end". With labels "a" and "b" the result is
		// _start, a, b, _end; with no player it is only the two markers.
		List<string> retList = new List<string>();
		retList.Add("_start");

		if (player != null && player.animeData != null)
		{
			foreach (var l in player.animeData.labels)
			{
				retList.Add(l.label);
			}
		}

		retList.Add("_end");

		return retList;
	}

	/// <summary>
	/// ポーズ
	/// </summary>
	protected void DefaultUpdate()
	{
		if (!player) return;

		//自分の親が止まっているか判定
		SpriteController parent = parentLink;
		bool pause = isPause();
		bool selfPause = isPause();
		while (parent != null)
		{
			if (parent == this) break; //カクカク防止

			if (parent.isActive)
			{
				pause = parent.isPause();
			}
			else { pause = false; }

			parent = parent.parentLink;
		}

		// Pause is written only when it differs from the current state.
		if (selfPause != pause) Pause(pause);

		//見えなくする
		if (stopDisable && player.stop)
		{
			SetActive(false);
		}

		//破棄する
		if (playDestroy && player.stop)
		{
			Destroy(cachedGameObject);
		}
	}

	/// <summary>破棄</summary>
	protected virtual void OnDestroy()
	{
		// The destroy callback runs once and is cleared before root and player are dropped.
		if (destroyEndCall != null)
		{
			destroyEndCall();
			destroyEndCall = null;
		}

		if (root)
		{
			_parentLink = null;
		}
		root = null;
		player = null;
	}

	protected virtual void FunctionUserData(string value)
	{
		// Connected to root.OnStringEvent in SetRoot; empty events are dropped, and others are
		// passed to SpriteUserSettingManager together with this controller.
		if (string.IsNullOrEmpty(value)) return;

		SpriteUserSettingManager.SetUserTextCall(value, this);
	}

	/// <summary>
	/// Controllers whose root has a billboard part; LastUpdateController refreshes their meshes.
	/// </summary>
	protected static BetterList<SpriteController> gCenterList = new BetterList<SpriteController>();

	protected static void AddCenterController(SpriteController ctrl)
	{
		// Skips null controllers, controllers without a root and controllers already in center
		// mode, so one is added at most once while centerMode stays set.
		if (!ctrl || ctrl.centerMode || !ctrl.root) return;

		//子が存在するかチェック
		bool add = false;
		// Every part named billboard, compared case-insensitively, gets zeroPos; the controller is
		// registered if at least one such part is found.
		foreach (SSPart child in ctrl.root.partList)
		{
			if (string.Compare(child.name, cBillBoardNode, true) == 0)
			{
				add = true;
				child.zeroPos = true;
			}
		}
		
		if (add)
		{
			gCenterList.Add(ctrl);
			ctrl.centerMode = true;
		}
	}

	public static void LastUpdateController()
	{
		//カメラの操作が原因で計算が走ると遅延が発生する
		for (int i = gCenterList.size - 1; 0 <= i; --i)
		{
			// The list is walked from the end so that RemoveAt(i) never shifts an entry not yet
			// visited.
			SpriteController ctrl = gCenterList[i];
			if (!ctrl)
			{
				gCenterList.RemoveAt(i);
				continue;
			}

			// Clearing centerMode elsewhere unregisters the controller here: zeroPos is reset on
			// all its parts and it leaves the list.
			if (!ctrl.centerMode)
			{
				if (ctrl.root)
				{
					foreach (SSPart child in ctrl.root.partList)
					{
						child.zeroPos = false;
					}
				}
				gCenterList.RemoveAt(i);
				continue;
			}

			if (ctrl.root) ctrl.root.UpdateMesh();
		}
	}
	
		/// <summary>マルチヒット判定設定 使いまわす場合は毎回初期化をかけること</summary>
		public void SetHitCallBack(Func<CharacterUnit, SpriteUserSettingManager.HitType, string, bool, bool> callback)
		{
			// Each setter keeps one delegate and replaces any earlier one; passing null clears it.
			hitCallBack = callback;
		}
	
		/// <summary>
		/// マルチヒット判定設定
		/// 使いまわす場合は毎回初期化をかけること
		/// 
		/// </summary>
		/// <param name="callback"></param>
		public void SetHitMotionCallBack(Func<SpriteUserSettingManager.HitType, string, bool, bool> callback)
		{
			hitMotionCallBack = callback;
		}
	
		/// <summary>
		/// ヒットストップ設定
		/// </summary>
		/// <param name="callback"></param>
		public void SetHitPlayCallBack(Action<string, float, float> callback)
		{
			hitPlayCallBack = callback;
		}
	
		/// <summary>
		/// カットイン関数設定
		/// </summary>
		/// <param name="callback"></param>
		public void SetCutInCallBack(Action callback)
		{
			cutinCallBack = callback;
		}
	
		/// <summary>
		/// 吹っ飛ばし判定設定 カットインや演出の関係で遅れる場合に使用
		/// </summary>
		/// <param name="callback"></param>
		public void SetBlowCallBack(Action callback)
		{
			blowCallBack = callback;
		}

		/// <summary>墨判定コールバックを設定する</summary>
		public void SetSumiBlurOnCallback(Action<SpriteUserSettingManager.SumiData> callback)
		{
			sumiBlurOnCallback = callback;
		}

		/// <summary>墨判定コールバックを設定する</summary>
		public void SetSumiBlurOffCallback(Action callback)
		{
			sumiBlurOffCallback = callback;
		}

		/// <summary>墨判定コールバックを設定する</summary>
		public void SetSumiDamageSplashCallerCallback(Action<SpriteUserSettingManager.SumiData> callback)
		{
			sumiDamageSplashCallerCallback = callback;
		}

		/// <summary>墨判定コールバックを設定する</summary>
		public void SetSumiDamageSplashTargetCallback(Action<SpriteUserSettingManager.SumiData, bool> callback)
		{
			sumiDamageSplashTargetCallback = callback;
		}

	/// <summary>ボス用アニメーションコールバックを設定する</summary>
	public void SetBossAnimationCallback(Action<SpriteUserSettingManager.BossData> callback)
	{
		bossAnimationCallback = callback;
	}

	/// <summary>ボス用ダメージコールバックを設定する</summary>
	public void SetBossDamageCallback(Action callback)
	{
		bossDamageCallback = callback;
	}

	/// <summary>ボス用活動コールバックを設定する</summary>
	public void SetBossEnableCallback(Action<bool> callback)
	{
		bossEnableCallback = callback;
	}

	/// <summary>
	/// マルチヒット判定
	/// </summary>
	public bool HitCallBack(CharacterUnit caller, SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit)
	{
		// Returns false when no callback is set.
		if (hitCallBack == null) return false;
		return hitCallBack(caller, hitType, endLabel, lastHit);
	}

	/// <summary>
	/// マルチヒット判定
	/// </summary>
	public bool HitMotionCallBack(SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit)
	{
		if (hitMotionCallBack == null) return false;
		return hitMotionCallBack(hitType, endLabel, lastHit);
	}
	
	/// <summary>
	/// ヒットストップ発動
	/// </summary>
	public void HitPlayCallBack(string endLabel, float startTime, float stopTime)
	{
		if (hitPlayCallBack == null) return;
		hitPlayCallBack(endLabel,startTime,stopTime);
	}

	/// <summary>
	/// カットイン発動
	/// </summary>
	public void CutInCallBack()
	{
		if (cutinCallBack != null)
		{
			cutinCallBack();
		}
		// Cut-in and blow callbacks are one-shot: they are cleared after running, so they must be
		// set again before the next use.
		cutinCallBack = null;
	}

	/// <summary>
	/// 吹っ飛ばし判定
	/// </summary>
	public void BlowCallBack()
	{
		if (blowCallBack != null)
		{
			blowCallBack();
		}
		blowCallBack = null;
	}

	/// <summary>
	/// 稀の判定
	/// </summary>
	/// <returns>true:稀</returns>
	public bool isRare()
	{
		return rare;
	}

	public bool isLastHit()
	{
		// Pre-decrement: with hitCount 3, successive calls return false, false, true; later calls
		// go below zero and return false.
		return --hitCount == 0;
	}

		/// <summary>墨制御用</summary>
		public void SumiBlurOnCallback(SpriteUserSettingManager.SumiData sumiData)
		{
			// Each invoker does nothing when its callback is unset.
			if (sumiBlurOnCallback != null) sumiBlurOnCallback(sumiData);
		}
	
		/// <summary>墨制御用</summary>
		public void SumiBlurOffCallback()
		{
			if (sumiBlurOffCallback != null) sumiBlurOffCallback();
		}

		/// <summary>墨制御用</summary>
		public void SumiDamageSplashCallerCallback(SpriteUserSettingManager.SumiData sumiData)
		{
			if (sumiDamageSplashCallerCallback != null) sumiDamageSplashCallerCallback(sumiData);
		}

		/// <summary>墨制御用</summary>
		public void SumiDamageSplashTargetCallback(SpriteUserSettingManager.SumiData sumiData,bool isFlipX)
		{
			if (sumiDamageSplashTargetCallback != null) sumiDamageSplashTargetCallback(sumiData, isFlipX);
		}

	/// <summary>ボス用アニメーションコールバック</summary>
	public void BossAnimationCallback(SpriteUserSettingManager.BossData bossData)
	{
		if (bossAnimationCallback != null) bossAnimationCallback(bossData);
	}

	/// <summary>ボス用ダメージコールバック</summary>
	public void BossDamageCallback()
	{
		if (bossDamageCallback != null) bossDamageCallback();
	}

	/// <summary>ボス用活動コールバック</summary>
	public void BossEnable(bool enable)
	{
		if (bossEnableCallback != null) bossEnableCallback(enable);
	}

	/// <summary>マルチヒット判定</summary>
	Func<CharacterUnit, SpriteUserSettingManager.HitType, string, bool, bool> hitCallBack;
	/// <summary>マルチヒット判定</summary>
	Func<SpriteUserSettingManager.HitType, string, bool, bool> hitMotionCallBack;
	/// <summary>ヒットストップ発動</summary>
	Action<string, float, float> hitPlayCallBack;
	/// <summary>カットイン発動</summary>
	Action cutinCallBack;
	/// <summary>吹き飛ばし判定</summary>
	Action blowCallBack;

	/// <summary>墨制御用</summary>
	Action<SpriteUserSettingManager.SumiData> sumiBlurOnCallback;
	/// <summary>墨制御用</summary>
	Action sumiBlurOffCallback;
	/// <summary>墨制御用</summary>
	Action<SpriteUserSettingManager.SumiData> sumiDamageSplashCallerCallback;
	/// <summary>墨制御用</summary>
	Action<SpriteUserSettingManager.SumiData, bool> sumiDamageSplashTargetCallback;

	/// <summary>ボス制御用</summary>
	Action<SpriteUserSettingManager.BossData> bossAnimationCallback;
	/// <summary>ボス制御用</summary>
	Action bossDamageCallback;
	/// <summary>ボス制御用</summary>
	Action<bool> bossEnableCallback;

	/// <summary>
	/// Subclasses supply looping and reverse playback.
	/// </summary>
	public abstract bool isPlayLoop();
	public abstract void SetReverse(bool reverse);
	public abstract bool GetReverse();
}

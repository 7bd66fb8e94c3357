/*
 * Builds SpriteEffectController objects around SSController sprite data and recycles them through
 * one pool per LoadType. System effects are cloned from a list that SystemLoad fills once. UX and
 * ExItem effects are streamed from asset bundles by a coroutine. Gimmick and unit effects are
 * cloned from what SpriteResourceManager already holds. Controllers handed out are clones or
 * pooled instances, not the loaded masters; PoolCache parks finished ones under this object for
 * reuse by name, and Refresh and OnDestroy tear down the pools and masters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using SpriteStudioForUnity;
using GameBattle;
using AssetBundleResource;

/// <summary>
/// エフェクトの生成、リサイクル
/// </summary>
public class EffectSpriteCreate : SingleObject<EffectSpriteCreate>
{
	/// <summary>ギミックフォーマット</summary>
	public static string GimmickFormat { get { return "D7"; } }

	const string cSystemFolder = "System";
	const string cExItemFolder = "ExItem";
	/// <summary>
	/// Names listed here keep their loaded master after the first asset-bundle load, so later
	/// CreateSyncEffect calls clone it synchronously instead of loading again. A null value means
	/// not loaded yet; OnDestroy frees each master.
	/// </summary>
	Dictionary<string,SSController> cachedAssetEffects = new Dictionary<string, SSController> {
		{ "sys_0091_rengeki_chou",null },
		{ "sys_0110_tuigeki",null },
		{ "sys_0113_kyoumei_moji",null },
		{ "sys_0114_jiantanshuku",null },
		{ "sys_0115_count_ninkai",null },
	};
	SpriteResourceManager _srm;

	/// <summary>
	/// Resolved lazily on first use, and again whenever the cached reference is null or destroyed.
	/// </summary>
	SpriteResourceManager srm
	{
		get
		{
			if (!_srm) _srm = SingleObject<SpriteResourceManager>.instance;
			return _srm;
		}
	}

	/// <summary>通常のキャッシュ</summary>
	List<SSController> resourceEffectList = new List<SSController>();


	Dictionary<int,int> refCounter = new Dictionary<int, int> { { (int)LoadType.UX,0},{ (int)LoadType.ExItem,0},}; //エフェクトの読込リストからの削除判定用

	/// <summary>
	/// Recycled controllers per LoadType; GetPool maps each type to one of these lists.
	/// </summary>
	BetterList<SSController> systemPool = new BetterList<SSController>();
	BetterList<SSController> uxPool = new BetterList<SSController>();
	BetterList<SSController> exItemPool = new BetterList<SSController>();
	BetterList<SSController> bgPool = new BetterList<SSController>();


	Transform _cachedTransform;


	void Awake()
	{
		if (GameManager.instance) transform.parent = GameManager.instance.transform;

		if (SingleObject<EffectSpriteCreate>.instance)
		{
			//「1 つのゲームで EffectSpriteCreate が 2 つ以上起動」
		}
		// Cached so PoolCache can reparent returned effects under this object.
		this._cachedTransform = transform;
	}
	
	
	void Start()
	{
		// While this object is inactive, effects that PoolCache parents under it are inactive in
		// the hierarchy and not rendered until they are parented elsewhere.
		GetGameObject().SetActive(false);
	}
	
	BetterList<SSController> GetPool(LoadType type)
	{
		switch (type)
		{
		case LoadType.System: return systemPool;
		case LoadType.UX: return uxPool;
		case LoadType.ExItem: return exItemPool;
		case LoadType.Bg: return bgPool;
		}
		// A value without its own case falls back to the system pool.
		return systemPool;
	}

	/// <summary>エフェクトの生成</summary>
	/// <param name="effectName">エフェクト名</param>
	/// <returns></returns>
	public SpriteEffectController CreateEffect(string effectName)
	{
		// GetSystemController returns null when the name is neither pooled nor in the list loaded
		// by SystemLoad, so ret is checked before SyncLoadEnd.
		SpriteEffectController ret = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(GetSystemController(effectName));
		if (ret) ret.SyncLoadEnd(null, LoadType.System); //データが取得できていた場合、終了処理を呼んでおく
		return ret;
	}

	public SpriteEffectController CreateSyncEffect(string effectName)
	{
		//常駐型のエフェクト生成
		SpriteEffectController effect = SpriteResourceManager.CreateControllerObject<SpriteEffectController>();
		// A UX controller returned through PoolCache is reused and finished synchronously; the
		// asset-bundle path runs only on a pool miss.
		SSController pooled = GetPoolEffect(effectName, LoadType.UX);
		if (pooled)
		{
			effect.InitRoot(pooled);
			effect.SyncLoadEnd(null, LoadType.UX);
			return effect;
		}
		// UX effects load from the System subfolder of the language-specific bundle.
		return CreateSyncEffect(effect, effectName, cSystemFolder, true, LoadType.UX);
	}

	public SpriteEffectController CreateExItemEffect(string effectName)
	{
		// ExItem effects come from the common ExItem bundle and never check a pool first.
		return CreateSyncEffect(SpriteResourceManager.CreateControllerObject<SpriteEffectController>(), effectName, cExItemFolder, false, LoadType.ExItem);
	}

	public SpriteEffectController CreateSyncEffect(SpriteEffectController ef, string effectName, string subFolder, bool isLanguage, LoadType loadType)
	{
		// Runs either at once or when the load coroutine finishes; if ef was destroyed meanwhile,
		// the new clone is destroyed and the loaded resource freed.
		Action<SSController, SSController> success = (ctrl, resource) =>
		{
			if (ef)
			{
				ef.InitRoot(ctrl);
				ef.SyncLoadEnd(resource, loadType);
			}
			else
			{
				//破棄を超えて生成完了したため破棄する
				if (ctrl) UnityEngine.Object.Destroy(ctrl.cachedGameObject);
				if (resource) resource.Free();
			}
		};

		if (cachedAssetEffects.ContainsKey(effectName) && cachedAssetEffects[effectName])
		{
			// Synchronous hit: success runs before this method returns, with a null resource, so
			// SyncLoadEnd never receives the master.
			success(CloneController(cachedAssetEffects[effectName]), null); //キャッシュには削除判定用のマスタを残さず、常にクローンを返す
		}
		else
		{
			GlobalCoroutine.Go(LoadControllerCoroutine(effectName, subFolder, loadType, isLanguage, success));
		}
		// On the coroutine path ef comes back before it has a root; InitRoot and SyncLoadEnd
		// happen later.
		return ef;
	}

	/// <summary>梗備蓄ギミックの先行読込み追加</summary>
	public void AddLoadGimmick(Gimmick.MapPoint map)
	{
		AddLoadGimmick(GameUtility.GetGimmickEffectId(map.folderId, map.effectId));
	}

	/// <summary>梗備蓄ギミックの先行読込み追加</summary>
	public void AddLoadGimmick(int effectId)
	{
		srm.Add_Gimmick(effectId.ToString(GimmickFormat));
	}

	/// <summary>梗備蓄ギミックの生成</summary>
	public SpriteEffectController CreateGimmickEffect(Gimmick.MapPoint map)
	{
		return CreateGimmickEffect(GameUtility.GetGimmickEffectId(map.folderId, map.effectId));
	}

	/// <summary>梗備蓄ギミックの生成</summary>
	public SpriteEffectController CreateGimmickEffect(int effectId)
	{
		// "D7" pads to seven digits, e.g. 123 becomes "0000123", the same key AddLoadGimmick
		// registers.
		string nm = effectId.ToString(GimmickFormat);
		// Returns null when SpriteResourceManager does not hold a gimmick under that key.
		if (!srm.IsGimmick(nm)) return null;
		return SpriteResourceManager.CreateControllerObject<SpriteEffectController>(CloneController(srm.GetGimmick(nm)));
	}

	/// <summary>出現HITステートによる登録エフェクトの生成</summary>
	public SpriteEffectController CreateUnitEffect(string efName, string efNameLR)
	{
		//左右で使い分ける場合、efNameLRのみ設定されている
		if (!string.IsNullOrEmpty(efName) && srm.IsEffect(efName))
		{
			// efName wins when both names are set and loaded; efNameLR is only the fallback.
			// Either result gets SetNoCache.
			SpriteEffectController ret = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(CloneController(srm.GetEffect(efName)));
			ret.SetNoCache();
			return ret;
		}
		else if (!string.IsNullOrEmpty(efNameLR) && srm.IsEffect(efNameLR))
		{
			SpriteEffectController ret = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(CloneController(srm.GetEffect(efNameLR)));
			ret.SetNoCache();
			return ret;
		}
		return null;
	}

	/// <summary>全般用プールから取得</summary>
	SSController GetPoolEffect(string spriteName, LoadType type)
	{
		BetterList<SSController> pool = GetPool(type);
		// Scans from the end, so the most recently pooled match is reused first; names compare
		// case-insensitively.
		for (int i = pool.size - 1; 0 <= i; --i)
		{
			if (string.Compare(pool[i].name, spriteName, true) == 0)
			{
				SSController item = pool[i];
				pool.RemoveAt(i);
				if (!item.cachedGameObject.activeSelf)
				{
					item.cachedGameObject.SetActive(true);
				}
				item.enabled = true;
				// PoolCache left the controller disabled and stopped at the head, so it is
				// re-enabled, reinitialized and shown here.
				item.RecycleInitialize();
				item.show = true;
				return item;
			}
		}
		return null;
	}
	
	/// <summary>エフェクトの取得(固定)</summary>
	/// <param name="spriteName">エフェクト名</param>
	/// <returns>なかったらnullを返す</returns>
	SSController GetSystemController(string spriteName)
	{
		SSController pooled = GetPoolEffect(spriteName, LoadType.System);
		if (pooled)
		{
			return pooled;
		}
		
		// On a pool miss the master is cloned, so the entry in resourceEffectList stays untouched
		// for later calls.
		foreach (SSController ss in resourceEffectList)
		{
			if (string.Compare(ss.name, spriteName, true) == 0)
			{
                return CloneController(ss);
			}
		}
		return null;
	}

	IEnumerator LoadControllerCoroutine(string spriteName, string subFolder, LoadType loadType, bool isLanguage, Action<SSController, SSController> success)
	{
		// wait is cleared in the load callback; the loop below covers a callback that arrives
		// after the inner routine has finished.
		bool wait = true;
		SSController resource = null;
		// The counter is keyed by (int)loadType and starts with only the UX and ExItem keys.
		refCounter[(int)loadType]++;

		// The inner routine is stepped here with MoveNext, so this coroutine yields whatever it
		// yields.
		var rout =
			isLanguage
			  ? SingleObject<AssetBundleResource.ABRManager>.instance.LoadLanguageUXSpriteCoroutine(spriteName, subFolder, ctrl => { resource = ctrl; wait = false; })
			  : SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonUXSpriteCoroutine(spriteName, subFolder, ctrl => { resource = ctrl; wait = false; });
			
		while (rout.MoveNext()) yield return rout.Current;

		while (wait)
		{
			yield return null;
		}

		if (resource) resource.name = spriteName; //オブジェクト名が日本語の場合にクローンで日本語が取れないため、上書きする

		// Example: two UX loads in flight raise the counter to 2. The first to finish leaves 1 and
		// keeps the bundle cache; the second reaches 0 and deletes it.
		if ((refCounter[(int)loadType] -= 1) <= 0) //読み込みが同時進行している可能性があるため、読み込みが複数起動がないとキャッシュから削除できない
		{
			AssetBundleResource.ABRManager.DeleteMemoryCache(isLanguage ? SingleObject<ResourceManager>.instance.GetLanguageUXSpriteAssetPath(subFolder) : SingleObject<ResourceManager>.instance.GetCommonUXSpriteAssetPath(subFolder));
		}

		// Only listed names keep the master. Other names pass it as the second argument, where
		// SyncLoadEnd receives it, or the destroyed-target branch of success frees it.
		if (cachedAssetEffects.ContainsKey(spriteName))
		{
			cachedAssetEffects[spriteName] = resource; //キャッシュには削除判定用のマスタを残し、フリー時に使用する
			success(CloneController(resource), null);
		}
		else
		{
			success(CloneController(resource), resource);
		}
	}

	SSController CloneController(SSController sample)
	{
		// A null sample gives null, which InitRoot ignores.
		if (!sample) return null;
		SSController clone = UnityEngine.Object.Instantiate(sample);
		// Instantiate appends "(Clone)" to the name; restoring it keeps the name lookups in pools
		// and lists matching.
		clone.name = sample.name;
		return clone;
	}

	/// <summary>登録エフェクトかを判定する</summary>
	/// <param name="EffectName">エフェクト名</param>
	/// <returns></returns>
	public bool IsEffect(string EffectName)
	{
		if (string.IsNullOrEmpty(EffectName)) return false;
		foreach (SSController ss in resourceEffectList)
		{
			if (string.Compare(ss.name, EffectName, true) != 0) continue;
			return true;
		}
		return false;
	}

	public void LoadLocalEffects()
	{
	}

	//アセットバンドルからデータを読み込むコルーチン
	public IEnumerator SystemLoad()
	{
		// A non-empty list means a previous call already loaded the system effects.
		if (resourceEffectList.Any()) yield break; //存在する場合は読込み済み

		bool wait = true;
		var routine = SingleObject<AssetBundleResource.ABRManager>.instance.LoadAllCommonUXSpriteCoroutine(cSystemFolder, assets =>
		{
			resourceEffectList.AddRange(assets);
			wait = false;
		});

		while (routine.MoveNext()) yield return routine.Current;
		
		while (wait) //エフェクトの入力待ち
		{
			yield return null;
		}
		
		// Runs only after the callback has filled resourceEffectList.
		AssetBundleResource.ABRManager.DeleteMemoryCache(SingleObject<ResourceManager>.instance.GetCommonUXSpriteAssetPath(cSystemFolder));
	}

	//プールへの帰還
	public void PoolCache(SSController effect, LoadType type)
	{
		if (!effect) return;

		// Resets tint, playback mode, sync parent and position to the head, so GetPoolEffect can
		// hand it out as a fresh effect.
		effect.SetColorAndAddition(Color.white, Color.clear);
		effect.cachedSSTRPlayer.SetPlayType(SSTRPlayer.PlayType.Normal);
		effect.cachedSSTRPlayer.SetSyncParent(null);
		effect.cachedSSTRPlayer.Stop();
		effect.cachedSSTRPlayer.SeekHead();
		effect.enabled = false;
		
		GetPool(type).Add(effect);
		
		// Reparenting under this inactive object hides the effect without destroying it.
		effect.cachedTransform.parent = _cachedTransform;
	}
	
	/// <summary>
	/// キャッシュテーブルの破棄
	/// </summary>
	public void Refresh()
	{
		Refresh(LoadType.System);
		Refresh(LoadType.UX);
		Refresh(LoadType.ExItem);
		Refresh(LoadType.Bg);
	}
	
	void Refresh(LoadType type)
	{
		BetterList<SSController> pool = GetPool(type);
		if (pool == null || pool.buffer == null) return;
		for (int i = pool.size - 1; 0 <= i; --i)
		{
			if (pool[i] != null)
			{
				// Only pooled controllers are destroyed; ones already handed out and the masters
				// in resourceEffectList and cachedAssetEffects are untouched.
				UnityEngine.Object.Destroy(pool[i].cachedGameObject);
			}
		}
		pool.Release();
	}

	/// <summary>
	/// 破棄
	/// </summary>
	void OnDestroy()
	{
		var keys = cachedAssetEffects.Keys.ToList();
		foreach (var key in keys)
		{
			// Masters are freed and their entries nulled, but the keys stay.
			if (cachedAssetEffects[key]) cachedAssetEffects[key].Free();
			cachedAssetEffects[key]=null;
		}

		if (resourceEffectList != null)
		{
			for (int i = resourceEffectList.Count - 1; 0 <= i; --i)
			{
				if (resourceEffectList[i]) resourceEffectList[i].Free();
				resourceEffectList[i] = null;
			}
		}
		resourceEffectList = null;

		_srm = null;
	}

	public enum LoadType
	{
		System,
		UX,
		ExItem,
		Bg,
	}
}

/*
 * Keeps two case-insensitive tables that map a name to a loaded master, one for gimmicks and one
 * for hit effects. A null value marks a name that is queued but not yet loaded. Add_Gimmick queues
 * names. The LoadAll coroutine loads each unloaded gimmick through the asset bundle manager and
 * then drops that folder's memory cache. ListClear frees every loaded master and empties both
 * tables. CreateControllerObject builds a fresh GameObject carrying a SpriteController subclass.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameBattle
{
	public class SpriteResourceManager : MonoBehaviour
	{
		const string cGimmickFolder = "Gimmick";

		/// <summary>ギミック (名前と読込んだマスタ、未読込みはnull)</summary>
		public Dictionary<string, SpriteStudioForUnity.SSController> gimmickList = new Dictionary<string, SpriteStudioForUnity.SSController>(StringComparer.OrdinalIgnoreCase);
		/// <summary>ユニットのHITステートで出すエフェクト (名前とマスタ)</summary>
		public Dictionary<string, SpriteStudioForUnity.SSController> effectList = new Dictionary<string, SpriteStudioForUnity.SSController>(StringComparer.OrdinalIgnoreCase);

		/// <summary>ギミックを読込みリストに加える</summary>
		public void Add_Gimmick(string name)
		{
			// A duplicate name is ignored, so an already loaded master is never overwritten with
			// null.
			if (!gimmickList.ContainsKey(name)) gimmickList.Add(name, null);
		}

		/// <summary>読込み済みのギミックか</summary>
		public bool IsGimmick(string name)
		{
			SpriteStudioForUnity.SSController ctrl;
			// This is true only when the name exists and its master is loaded, using Unity's null
			// check on the component.
			return gimmickList.TryGetValue(name, out ctrl) && ctrl;
		}

		public SpriteStudioForUnity.SSController GetGimmick(string name)
		{
			// The indexer throws KeyNotFoundException for an unknown name. For a queued but
			// unloaded name it returns null.
			return gimmickList[name];
		}

		/// <summary>登録されたエフェクトか</summary>
		public bool IsEffect(string name)
		{
			SpriteStudioForUnity.SSController ctrl;
			return effectList.TryGetValue(name, out ctrl) && ctrl;
		}

		public SpriteStudioForUnity.SSController GetEffect(string name)
		{
			return effectList[name];
		}

		/// <summary>読込んだものを解放し、リストを空にする</summary>
		public void ListClear()
		{
			foreach (SpriteStudioForUnity.SSController ctrl in gimmickList.Values) if (ctrl) ctrl.Free();
			foreach (SpriteStudioForUnity.SSController ctrl in effectList.Values) if (ctrl) ctrl.Free();
			gimmickList.Clear();
			effectList.Clear();
		}

		/// <summary>読込みリストのまだ読んでいないギミックを読む</summary>
		public IEnumerator LoadAll()
		{
			AssetBundleResource.ABRManager abrm = SingleObject<AssetBundleResource.ABRManager>.instance;
			// The keys are copied first because the load callback writes into gimmickList, and
			// writing while enumerating its own key collection would invalidate the enumerator.
			foreach (string name in new List<string>(gimmickList.Keys))
			{
				if (gimmickList[name]) continue;
				// Loads run one at a time, and each result is stored under its name by the
				// callback.
				yield return abrm.LoadCommonUXSpriteCoroutine(name, cGimmickFolder, ctrl => gimmickList[name] = ctrl);
			}
			// The cache is dropped once, after every queued gimmick has finished loading.
			AssetBundleResource.ABRManager.DeleteMemoryCache(SingleObject<ResourceManager>.instance.GetCommonUXSpriteAssetPath(cGimmickFolder));
		}

		/// <summary>
		/// コントローラーを持つ新しいGameObjectを作る (rootがあれば付ける)
		/// </summary>
		public static T CreateControllerObject<T>(SpriteStudioForUnity.SSController root = null) where T : SpriteController
		{
			T ctrl = new GameObject(typeof(T).Name).AddComponent<T>();
			// When no root is given, InitRoot receives null.
			ctrl.InitRoot(root);
			return ctrl;
		}
	}
}

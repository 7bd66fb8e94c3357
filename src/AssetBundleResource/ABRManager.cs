/*
 * Loads named assets from asset bundles, downloading a missing bundle through AssetBundleServer
 * and, on request, keeping its name-to-asset dictionary in a static cache keyed by path. Every
 * loader here goes through LoadAssetBundleCoroutine and only picks the path, name, cache flags and
 * callback. The UX sprite loaders then instantiate the prefab and return its SSController.
 * TrimAssetBundle separately filters bundle data by language and tutorial state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SpriteStudioForUnity;

namespace AssetBundleResource
{
	public class ABRManager : MonoBehaviour
	{
		/// <summary>DeleteMemoryCache までメモリに残すアセットバンドル (パスごと)</summary>
		private static readonly Dictionary<string, Dictionary<string, UnityEngine.Object>> memoryCache = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();

		public static void DeleteMemoryCache(string path)
		{
			memoryCache.Remove(path);
		}

		/// <summary>
		/// 今の言語でないものと、チュートリアルが済んでいればチュートリアル用のものを除く
		/// </summary>
		public static ABRTrimmedList TrimAssetBundle(List<AssetBundleAssetData> datas, string language, bool isFinishedTutorial, ABRParam param)
		{
			// An entry stays if it has no language or its language matches. It is dropped when it
			// is a tutorial entry and the tutorial is done, so with isFinishedTutorial false every
			// tutorial entry stays.
			return new ABRTrimmedList(datas.FindAll(data => (string.IsNullOrEmpty(data.language) || data.language == language) && !(isFinishedTutorial && data.isTutorial)), param);
		}

		/// <summary>
		/// path のアセットバンドルから name のものを読む。端末になければダウンロードし (isDownload が false なら null を返す)、
		/// ネットワークエラーはリトライで閉じられてからやり直す。
		/// isLanguage: 言語のフォルダの下、isMemoryCache: アセットバンドルを DeleteMemoryCache までメモリに残す
		/// </summary>
		public IEnumerator LoadAssetBundleCoroutine(string path, string name, bool isLanguage, bool isMemoryCache, bool isDownload, Action<UnityEngine.Object> callback)
		{
			// The prefix is added before the cache lookup, so each language keeps its own cache
			// entry and its own download.
			if (isLanguage) path = SingleObject<ExternalData>.instance.language.ToString().ToLower() + "/" + path;

			Dictionary<string, UnityEngine.Object> bundle;
			if (!memoryCache.TryGetValue(path, out bundle))
			{
				while (isDownload && !AssetBundleServer.IsCached(path))
				{
					// Starts as Success so that, unless the download reports NetworkError, the
					// loop ends instead of opening the retry dialog.
					AssetBundleServer.Result result = AssetBundleServer.Result.Success;
					yield return AssetBundleServer.Download(path, r => result = r);
					if (result != AssetBundleServer.Result.NetworkError) break;

					ABRBase.OpenNetworkError();
					while (ABRBase.IsOpenedNetworkError()) yield return null;
				}
				// Reached after any result other than NetworkError, or at once when isDownload is
				// false; whenever the bundle is still not cached, the callback gets null.
				if (!AssetBundleServer.IsCached(path))
				{
					callback(null);
					yield break;
				}
				bundle = AssetBundleServer.Open(path);
				// Without isMemoryCache the opened bundle serves this call only and is opened
				// again next time.
				if (isMemoryCache) memoryCache[path] = bundle;
			}

			UnityEngine.Object asset;
			// A name absent from the bundle leaves asset null for the callback.
			bundle.TryGetValue(name, out asset);
			callback(asset);
		}

		/// <summary>言語ごとのUXスプライトを読む (マスタを作って渡す、解放は SSController.Free)</summary>
		public IEnumerator LoadLanguageUXSpriteCoroutine(string name, string subFolder, Action<SSController> callback)
		{
			return LoadUXSpriteCoroutine(SingleObject<ResourceManager>.instance.GetLanguageUXSpriteAssetPath(subFolder), name, callback);
		}

		/// <summary>共通のUXスプライトを読む (マスタを作って渡す、解放は SSController.Free)</summary>
		public IEnumerator LoadCommonUXSpriteCoroutine(string name, string subFolder, Action<SSController> callback)
		{
			return LoadUXSpriteCoroutine(SingleObject<ResourceManager>.instance.GetCommonUXSpriteAssetPath(subFolder), name, callback);
		}

		IEnumerator LoadUXSpriteCoroutine(string path, string name, Action<SSController> callback)
		{
			return LoadAssetBundleCoroutine(path, name, false, true, true, asset => callback(CreateUXSprite(name, asset)));
		}

		/// <summary>共通のUXスプライトのフォルダにあるものを全て読む</summary>
		public IEnumerator LoadAllCommonUXSpriteCoroutine(string subFolder, Action<SSController[]> callback)
		{
			string path = SingleObject<ResourceManager>.instance.GetCommonUXSpriteAssetPath(subFolder);
			// Loads with an empty name and a no-op callback only to put the bundle into
			// memoryCache, which is read right after.
			yield return LoadAssetBundleCoroutine(path, string.Empty, false, true, true, asset => { });
			Dictionary<string, UnityEngine.Object> bundle;
			List<SSController> list = new List<SSController>();
			// When the download failed there is no cache entry, and the callback gets an empty
			// array.
			if (memoryCache.TryGetValue(path, out bundle))
			{
				foreach (KeyValuePair<string, UnityEngine.Object> pair in bundle)
				{
					SSController ctrl = CreateUXSprite(pair.Key, pair.Value);
					if (ctrl) list.Add(ctrl);
				}
			}
			callback(list.ToArray());
		}

		/// <summary>アセットのスプライトからマスタを作り、アセットの名前を付ける</summary>
		static SSController CreateUXSprite(string name, UnityEngine.Object asset)
		{
			GameObject prefab = asset as GameObject;
			if (!prefab) return null;
			GameObject obj = Instantiate(prefab);
			// Renaming drops Unity's (Clone) suffix, so the object carries the asset's name.
			obj.name = name;
			return obj.GetComponent<SSController>();
		}

		/// <summary>
		/// ストーリーのアセットバンドルを、難読化されて保存されているまま読む
		/// </summary>
		public IEnumerator LoadObfuscatedStoryCoroutine(uint storyId, Action<Transform> callback)
		{
			return LoadAssetBundleCoroutine(StoryList.GetBundlePath(storyId), StoryList.GetBundleName(storyId), false, false, true,
				asset => callback((asset as GameObject).transform));
		}

		/// <summary>
		/// ガシャ背景を読み、ダウンロード済みリソースのキャッシュに入れる (次からはキャッシュから使う)
		/// </summary>
		public IEnumerator LoadUnitGashaBgTextureCoroutine(int imageId, Action<Texture2D> callback)
		{
			// The same string names both the bundle under unitgashabg/ and the asset inside it:
			// imageId 3 gives unitgashabg/unitgashabg_3.png.
			string name = "unitgashabg_" + imageId + ".png";
			return LoadAssetBundleCoroutine("unitgashabg/" + name, name, false, false, true, asset => {
				Texture2D texture = asset as Texture2D;
				if (texture) SingleObject<ResourceManager>.instance.SetDownLoadResourceCache(ResourceManager.TextureNamesType.UnitGashaBg, imageId, texture);
				callback(texture);
			});
		}
	}
}

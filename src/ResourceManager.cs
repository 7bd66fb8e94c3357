/*
 * Resource helpers: prefabs copied under a parent, a texture cache keyed by type and id, materials
 * made from a texture and destroyed together with it, and UX sprite bundle paths, where the
 * language path puts the language folder in front of the common path.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ResourceManager : MonoBehaviour
{
	/// <summary>
	/// プレハブを parent の下に複製して T を返す
	/// </summary>
	public static T CreateObject<T>(GameObject prefab, Transform parent) where T : Component
	{
		GameObject obj = GameObject.Instantiate(prefab);
		Transform t = obj.transform;
		// Setting parent keeps the world position, so the local scale and position are reset
		// afterwards to put the object at the parent's origin.
		t.parent = parent;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;
		return obj.GetComponent<T>();
	}

	public enum TextureNamesType
	{
		UnitGashaBg,
	}

	/// <summary>ダウンロード済みテクスチャのキャッシュ (種類と id で引く)</summary>
	private readonly Dictionary<(TextureNamesType, int), Texture2D> downLoadResourceCache = new Dictionary<(TextureNamesType, int), Texture2D>();

	public bool IsDownLoadResourceCache(TextureNamesType type, int id)
	{
		return downLoadResourceCache.ContainsKey((type, id));
	}

	public Texture2D GetDownLoadResourceCache(TextureNamesType type, int id)
	{
		// A type and id that were never set throw KeyNotFoundException, so check
		// IsDownLoadResourceCache first.
		return downLoadResourceCache[(type, id)];
	}

	public void SetDownLoadResourceCache(TextureNamesType type, int id, Texture2D texture)
	{
		// Assigning through the indexer replaces an earlier texture for the same key instead of
		// throwing.
		downLoadResourceCache[(type, id)] = texture;
	}

	/// <summary>テクスチャを貼ったマテリアルを作る</summary>
	public static Material CreateMaterial(Texture2D texture)
	{
		return new Material { mainTexture = texture };
	}

	/// <summary>アセットバンドルから読んだマテリアルをそのテクスチャごと解放する</summary>
	public void UnloadAssetBundleMaterial(Material material)
	{
		if (material == null) return;
		Destroy(material.mainTexture);
		Destroy(material);
	}

	/// <summary>共通のUXスプライトのアセットバンドルのパス</summary>
	public string GetCommonUXSpriteAssetPath(string subFolder)
	{
		return "uxsprite/" + subFolder.ToLower();
	}

	/// <summary>言語ごとのUXスプライトのアセットバンドルのパス (言語のフォルダの下)</summary>
	public string GetLanguageUXSpriteAssetPath(string subFolder)
	{
		// Example: Japanese and "Icons" give "japanese/uxsprite/icons".
		return SingleObject<ExternalData>.instance.language.ToString().ToLower() + "/" + GetCommonUXSpriteAssetPath(subFolder);
	}

	/// <summary>どこからも使われなくなったアセットを解放する</summary>
	public void UnloadUnusedAssets()
	{
		GC.Collect();
	}
}

/*
 * Singleton scene manager. Start marks common setup done at once and full setup one frame later.
 * Scenes register themselves by SceneList, and TransitTo records the target mode and moves the
 * pages of the scene registered last. The static flags read false while there is no instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// シーン管理: 初期化の状態、シーン (ManagerPageBase) のキャッシュ、今のシーンの遷移
/// </summary>
public class SceneManager : SingleObject<SceneManager>
{
	private bool initializeCommon;
	private bool initialize;
	private Dictionary<SceneList, ManagerPageBase> sceneCache = new Dictionary<SceneList, ManagerPageBase>();
	private ManagerPageBase currentScene;

	public static bool isInitializeCommon { get { return isInstance && instance.initializeCommon; } }
	public static bool isInitialize { get { return isInstance && instance.initialize; } }

	/// <summary>
	/// 共通部分 (SingleObject の各マネージャー) は開始時に揃う。シーンの Start を 1 フレーム待ってから初期化済みにする
	/// </summary>
	IEnumerator Start()
	{
		initializeCommon = true;
		yield return null;
		initialize = true;
	}

	public void AddSceneCache(SceneList scene, ManagerPageBase mpb)
	{
		sceneCache[scene] = mpb;
		// The scene registered last becomes current, so TransitTo acts on it.
		currentScene = mpb;
	}

	public ManagerPageBase GetSceneCache(SceneList scene)
	{
		ManagerPageBase mpb;
		sceneCache.TryGetValue(scene, out mpb);
		return mpb;
	}

	/// <summary>
	/// 今のシーンのページを遷移させる (遷移先は ExternalData.transitParam に残す)
	/// </summary>
	public void TransitTo(TransitMode mode)
	{
		SingleObject<ExternalData>.instance.transitParam.to = (int)mode;
		// A scene must be registered first, because currentScene is null before that.
		currentScene.TransitPage(mode);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The on-demand download scene: five bundles are asked for (one cached by an earlier run, one
/// for another language), the scene checks the cache, downloads the rest with progress, waits its
/// minimum time, saves the cache list and calls the post callback.
/// </summary>
public static class OnDemandJob
{
	public static void Run(string[] args)
	{
		List<AssetBundleAssetData> datas = new List<AssetBundleAssetData>();
		foreach (string name in new[] { "bgm", "voice", "movie", "se", "voice_en" })
		{
			string path = "ondemand/" + name + ".unity3d";
			AssetBundleServer.Put(path, name, StandIn.Prefab(name));
			datas.Add(new AssetBundleAssetData { path = path, language = name.EndsWith("_en") ? "English" : "" });
		}
		AssetBundleServer.SetCached(datas[0].path);
		bool transited = false;
		OnDemandManager.SetAssetBundleDatas(datas, () => transited = true);
		SingleObject<ExternalData>.instance.languageData["comnon_name_464"] = "/";

		new GameObject("SceneManager", typeof(SceneManager));
		OnDemandPageManager odpm = new GameObject("SceneOnDemand").AddComponent<OnDemandPageManager>();
		odpm.rootPageOnDemandCommon = new GameObject("PageOnDemandCommon").transform;
		OnDemandPageManager.DataPageOnDemandCommon page = odpm.dataPageOnDemandCommon = new OnDemandPageManager.DataPageOnDemandCommon();
		page.progressBar = new GameObject("ProgressBar", typeof(UISlider)).GetComponent<UISlider>();
		page.downloadLabel = new GameObject("DownloadLabel", typeof(UILabel)).GetComponent<UILabel>();
		page.progressLabel = new GameObject("ProgressLabel", typeof(UILabel)).GetComponent<UILabel>();
		page.labelTransform = page.downloadLabel.transform;

		string last = null;
		while (!transited)
		{
			StandIn.Frame();
			string now = string.Format("mode {0}, progress \"{1}\"", odpm.transitMode, page.progressLabel.text);
			if (now != last) Console.WriteLine("{0,5:0.00} s: {1}, bar {2:0.000}", Time.time, now, page.progressBar.value);
			last = now;
		}
		Console.WriteLine("{0,5:0.00} s: post callback (bar {1:0.000}); cache list saved: {2}", Time.time, page.progressBar.value, string.Join(", ", AssetBundleServer.savedCacheList));
	}
}

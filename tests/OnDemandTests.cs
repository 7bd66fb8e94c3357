/*
 * Tests for the on-demand download scene. Request puts each path on AssetBundleServer as a prefab,
 * passes the list to OnDemandManager with a callback that counts transits and records when they
 * happen, and builds the SceneManager and OnDemandPageManager objects with a progress bar and
 * labels. Run steps frames and records each frame's time and progress label, and FirstTime finds
 * when a label first showed. Tests check which bundles download, the progress text, the minimum
 * time on screen, the saved cache list and network-error handling.
 */
using System.Linq;
using System.Collections.Generic;
using AssetBundleResource;
using UnityEngine;
using Xunit;

public class OnDemandTests
{
	OnDemandPageManager.DataPageOnDemandCommon page;
	int transits;
	float transitTime;
	// 毎フレームの (時刻, 進捗ラベル)
	List<(float time, string label)> progress = new List<(float, string)>();

	public OnDemandTests()
	{
		StandIn.Reset();
		AssetBundleServer.Reset();
		// The progress labels checked below read in the form "n / m"; this language entry is given
		// "/" before any scene exists.
		SingleObject<ExternalData>.instance.languageData["comnon_name_464"] = "/";
	}

	/// <summary>サーバーに置いた paths を頼み、オンデマンドシーンを作る</summary>
	List<AssetBundleAssetData> Request(params string[] paths)
	{
		var datas = new List<AssetBundleAssetData>();
		foreach (string path in paths)
		{
			AssetBundleServer.Put(path, path, StandIn.Prefab(path));
			datas.Add(new AssetBundleAssetData { path = path });
		}
		// transits counts the calls, and transitTime keeps the Time.time of the last call.
		OnDemandManager.SetAssetBundleDatas(datas, () => { transits++; transitTime = Time.time; });

		new GameObject("SceneManager", typeof(SceneManager));
		OnDemandPageManager odpm = new GameObject("SceneOnDemand").AddComponent<OnDemandPageManager>();
		// The page is assembled by hand after the manager component is added, with its bar and
		// each label on an object of its own.
		page = odpm.dataPageOnDemandCommon = new OnDemandPageManager.DataPageOnDemandCommon();
		page.progressBar = new GameObject("ProgressBar", typeof(UISlider)).GetComponent<UISlider>();
		page.downloadLabel = new GameObject("DownloadLabel", typeof(UILabel)).GetComponent<UILabel>();
		page.progressLabel = new GameObject("ProgressLabel", typeof(UILabel)).GetComponent<UILabel>();
		page.labelTransform = page.downloadLabel.transform;
		return datas;
	}

	void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			StandIn.Frame();
			progress.Add((Time.time, page.progressLabel.text));
		}
	}

	float FirstTime(string label)
	{
		// List.Find returns the default tuple when nothing matches, so a label that never showed
		// gives time 0.
		return progress.Find(p => p.label == label).time;
	}

	[Fact]
	public void DownloadsWhatIsMissingWithProgressWaitsTheMinimumTimeSavesTheCacheListAndTransits()
	{
		List<AssetBundleAssetData> datas = Request("a", "b", "c", "cached", "en", "tutorial");
		// Only a, b and c are counted, giving the denominator 3. cached is already on the server's
		// cache, en is marked English, and tutorial is a tutorial bundle with the tutorial
		// finished.
		AssetBundleServer.SetCached("cached");
		datas[4].language = "English";
		datas[5].isTutorial = true;
		SingleObject<ExternalData>.instance.isFinishedTutorial = true;

		Run(200);

		Assert.Equal(1, transits);
		Assert.Equal(new[] { "0 / 3", "2 / 3", "3 / 3" }, progress.ConvertAll(p => p.label).FindAll(l => l.EndsWith("/ 3")).Distinct());
		Assert.Equal(1f, page.progressBar.value);
		// the progress screen stays a second from the start of the download
		Assert.InRange(transitTime - FirstTime("0 / 3"), 0.95f, 1.05f);
		Assert.True(transitTime - FirstTime("3 / 3") > 0.8f);
		// The saved cache list holds the cached bundle and the three downloaded ones, and leaves
		// out en and tutorial.
		Assert.Equal(new[] { "a", "b", "c", "cached" }, AssetBundleServer.savedCacheList.OrderBy(p => p));
	}

	[Fact]
	public void AllCachedTransitsWithNoDownloadAndAZeroMaxProgress()
	{
		Request("a", "b");
		AssetBundleServer.SetCached("a");
		AssetBundleServer.SetCached("b");

		Run(60);

		Assert.Equal(1, transits);
		// With nothing to download, the transit is expected within 0.6 s rather than after the
		// one-second wait.
		Assert.True(transitTime < 0.6f);
		// no download and no save; 0 of 0 shows an empty bar, not a division by zero
		Assert.Empty(AssetBundleServer.savedCacheList);
		Assert.Equal("0 / 0", page.progressLabel.text);
		Assert.Equal(0f, page.progressBar.value);
	}

	[Fact]
	public void ABundleTheServerLacksOpensTheErrorAndNothingIsSavedOrTransited()
	{
		List<AssetBundleAssetData> datas = Request("a", "b");
		// The path is added to the same list object passed to SetAssetBundleDatas, but no bundle
		// is put on the server for it.
		datas.Add(new AssetBundleAssetData { path = "not on the server" });

		Run(200);

		Assert.True(ABRBase.IsOpenedNetworkError());
		Assert.Equal(0, transits);
		Assert.Empty(AssetBundleServer.savedCacheList);
	}

	[Fact]
	public void ANetworkErrorOpensTheErrorAndItsRetryReturnsToTheDownload()
	{
		Request("a");
		AssetBundleServer.networkError = true;

		Run(120);
		Assert.True(ABRBase.IsOpenedNetworkError());
		// Clearing the server error alone does not resume anything. Nothing transits until the
		// error is closed, and closing it goes back to the download.
		AssetBundleServer.networkError = false;
		Run(60);
		Assert.Equal(0, transits);

		ABRBase.CloseNetworkError();
		Run(120);

		Assert.Equal(1, transits);
		Assert.False(ABRBase.IsOpenedNetworkError());
		Assert.Equal(new[] { "a" }, AssetBundleServer.savedCacheList);
	}
}

/*
 * Sets up the scene that downloads on-demand asset bundles. Awake registers the scene, and Start
 * waits until common setup is done. Start then creates the download page, with its root, and the
 * top page, without one. After the fade-out it moves to the page chosen from OnDemand_Top and
 * marks the scene ready. DownloadAssetBundle passes the request on to the download page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class OnDemandPageManager : ManagerPageBase
{
	/** ページOnDemand共通 */
	public Transform rootPageOnDemandCommon;
	private PageOnDemandCommon pageOnDemandCommon;

	private PageOnDemandTop pageOnDemandTop;

	/** Onデマンド共通ページの変数 */
	public DataPageOnDemandCommon dataPageOnDemandCommon;
	[System.Serializable]
	public class DataPageOnDemandCommon{
		public UISlider progressBar;
		public UILabel downloadLabel;
		public UILabel progressLabel;
		public Transform labelTransform;
	}

	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneOnDemand);
	}

	private IEnumerator Start()
	{
		while(!SceneManager.isInitializeCommon)yield return null;

		/** ページの生成 */
		pages.AddPage(pageOnDemandCommon = new PageOnDemandCommon(this, rootPageOnDemandCommon));
		pages.AddPage(pageOnDemandTop = new PageOnDemandTop(this, null));



		cm.SceneFadeOut (() => {
			TransitPage(CheckStartTransitMode(TransitMode.OnDemand_Top, ed.transitParam));
			/** 画面を見えるようにする */
			isReady = true;
			});
	}
		
	protected override void Update ()
	{
		base.Update ();
	}

	/** ダウンロードを開始する関数 */
	public void DownloadAssetBundle(List<AssetBundleAssetData> assetBundleDatas, Action callback){
		// The page exists only after Start passes its wait, and calls made before then are
		// ignored.
		if(pageOnDemandCommon != null)pageOnDemandCommon.DownloadAssetBundle(assetBundleDatas, callback);
	}
}

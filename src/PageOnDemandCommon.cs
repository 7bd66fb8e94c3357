/*
 * Runs the download page as a phase machine. DownloadAssetBundle stores the bundle list and
 * callback and starts CheckCache, which checks in a coroutine whether the trimmed bundles are
 * already cached. If they are, the page goes straight to Transit. Otherwise Download starts
 * caching, and Update polls the cache each frame until it finishes. Wait then holds until
 * MIN_DOWNLOAD_TIME has passed since the download started, and Complete saves the cache list
 * before Transit runs the callback. A failed download opens the network error, and closing that
 * dialog restarts the download. Progress is redrawn every frame while the phase is not Idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AssetBundleResource;
using UserCaching;

public partial class OnDemandPageManager
{
    private class PageOnDemandCommon : PageBase
    {
        /// <summary>
        /// In seconds; Wait lasts until this long after the download started, even when the
        /// download finishes sooner.
        /// </summary>
        private const float MIN_DOWNLOAD_TIME = 1f;

        /// <summary>
        /// This one cache object is shared by the download, the per-frame polling and the progress
        /// counts.
        /// </summary>
        private readonly ABRCache cache = new ABRCache();

        private DataPageOnDemandCommon dataPageOnDemandCommon
        {
            get
            {
                return odpm.dataPageOnDemandCommon;
            }
        }

        private Action transitCallback = null;

        private Phase phase = Phase.Idle;
        /// <summary>
        /// Set only by a failed download, and used once by ReturnPhase, which then resets it to
        /// Idle.
        /// </summary>
        private Phase returnPhase = Phase.Idle;

        private List<AssetBundleAssetData> assetBundleDatas = new List<AssetBundleAssetData>();

        /// <summary>
        /// fromProgress keeps the smoothed bar value from one frame to the next; toProgress is the
        /// target fraction.
        /// </summary>
        private float fromProgress = 0;
        private float toProgress = 0;
        private float downloadTime = 0;

        public PageOnDemandCommon(ManagerPageBase mpb, Transform root) : base(mpb, root) { }


        public override void Start()
        {
            base.Start();

            /** 初期化 */
            ResetPage();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // ダウンロード進捗の更新
            if (phase != Phase.Idle)
            {
                int max = cache.assetBundleMax;
                // Bundles done is the total minus those left; for example, 10 bundles with 4 left
                // gives 6.
                int current = max - cache.GetAssetBundleRemains();
                SetProgress(current, max);
            }

            UpdatePhase();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.OnDemand_Common || transitMode == TransitMode.OnDemand_Top;
        }



        /** フェーズの変更 */
        private void ChangePhase(Phase phase)
        {
            // Entering a phase runs its action only on a real change, so repeated calls with the
            // same phase do nothing.
            if (this.phase == phase)
                return;
            this.phase = phase;

            switch (phase)
            {
                case Phase.Idle: break;

                case Phase.CheckCache: CheckCache(); break;

                case Phase.Download: CacheAssetBundle(); break;

                case Phase.NetworkError: ABRBase.OpenNetworkError(); break;

                case Phase.Wait: break;

                case Phase.Complete: Complete(); break;

                case Phase.Transit: Transit(); break;
            }
        }

        /** ひとつ前のフェーズに戻る */
        private void ReturnPhase()
        {
            // Without a stored phase, the page stays in NetworkError after the dialog closes.
            if (returnPhase == Phase.Idle) return;
            Phase p = returnPhase;
            returnPhase = Phase.Idle;
            ChangePhase(p);
        }

        /* フェーズの更新 */
        private void UpdatePhase()
        {
            switch (phase)
            {
                case Phase.Idle: break;

                case Phase.CheckCache: break;

                // Once the cache reports it is done, the page moves to Wait instead of finishing
                // straight away.
                case Phase.Download: if (cache.Update()) ChangePhase(Phase.Wait); break;

                case Phase.NetworkError: if (!ABRBase.IsOpenedNetworkError()) ReturnPhase(); break;

                // Uses real time. If the download starts at 10.0 and finishes at 10.3, Wait still
                // holds until the clock passes 11.0.
                case Phase.Wait: if (Time.realtimeSinceStartup - downloadTime > MIN_DOWNLOAD_TIME) ChangePhase(Phase.Complete); break;

                case Phase.Complete: break;

                case Phase.Transit: break;
            }
        }

        /** 表示をリセット */
        public void ResetPage()
        {
            /** 表示更新 */
            SetProgress(0, 0);
        }

        /* ダウンロード */
        public void DownloadAssetBundle(List<AssetBundleAssetData> assetBundleDatas, Action callback)
        {
            this.assetBundleDatas = assetBundleDatas;
            this.transitCallback = callback;
            ChangePhase(Phase.CheckCache);
        }



        /** キャッシュチェック */
        private void CheckCache()
        {
            // The connection indicator opened here is closed inside the result callback.
            cm.ConnectOpen(null);
            // The bundles are trimmed with the same language, tutorial and on-demand settings as
            // in CacheAssetBundle, so the check and the download cover the same set.
            mpb.StartCoroutine(ABRCache.IsAllCachedCoroutine(
                ABRManager.TrimAssetBundle(assetBundleDatas, mpb.ed.language.ToString(), mpb.ed.isFinishedTutorial, ABRParams.onDemandParams),
                delegate (bool result)
                {
                    cm.ConnectClose();

                    // When everything is already cached, Wait and Complete are skipped, so
                    // SaveCacheList does not run.
                    if (result) ChangePhase(Phase.Transit);
                    else ChangePhase(Phase.Download);
                }
            ));
        }

        /** キャッシュを開始 */
        private void CacheAssetBundle()
        {
            downloadTime = Time.realtimeSinceStartup;

            cache.Cache(
                ABRManager.TrimAssetBundle(assetBundleDatas, mpb.ed.language.ToString(), mpb.ed.isFinishedTutorial, ABRParams.onDemandParams),
                delegate (bool result)
                {
                    // A failed download opens the network error, and its retry comes back to the
                    // download.
                    if (!result) { returnPhase = Phase.Download; ChangePhase(Phase.NetworkError); }
                }
            );
        }

        /** 終了  */
        private void Complete()
        {
            // This runs only after a real download, through Wait.
            AssetBundleCaching.SaveCacheList(true);

            ChangePhase(Phase.Transit);
        }

        /** 遷移する */
        private void Transit()
        {
            // A null callback is allowed; the page simply clears its state.
            if (transitCallback != null)
            {
                transitCallback();
            }

            /** 掃除 */
            assetBundleDatas.Clear();
            // The list cleared above is the same object passed to DownloadAssetBundle, not a copy.
            transitCallback = null;
        }



        /* 進捗表示 */
        public void SetProgress(int current, int max)
        {
            float updateFromProgress;

            // max is 0 or less before any download, for example when ResetPage passes (0, 0).
            bool isZeroMax = max <= 0;

            if (isZeroMax)
            {
                // 0除算さけ
                updateFromProgress = fromProgress = toProgress = Mathf.Clamp01(current);
            }
            else
            {
                toProgress = Mathf.Clamp01((float)current / max);
                // Each frame the bar moves 10% of the way to its target; going from 0.2 toward 0.6
                // gives 0.24.
                updateFromProgress = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
                // Once every bundle is done, the smoothing is skipped and the bar jumps to its
                // target.
                if (current >= max)
                {
                    updateFromProgress = fromProgress = toProgress;
                }
                // ゲージは 0, 1ちょうどはみ出さない
                bool isMax = current == max;
                // Before completion, the value stays between 0.001 and 0.999, so the bar reads as
                // neither empty nor full.
                updateFromProgress = Mathf.Clamp(updateFromProgress, 0.001f, isMax ? 1f : 0.999f);
            }

            dataPageOnDemandCommon.progressBar.value = updateFromProgress;

            // current is clamped to the range 0 to max, so the label never shows more done than
            // the total.
            dataPageOnDemandCommon.progressLabel.text = string.Format("{0} {1} {2}", Mathf.Clamp(current, 0, max), mpb.ed.GetLanguageData("comnon_name_464"), Mathf.Max(max, 0));
            float labelWidth = dataPageOnDemandCommon.downloadLabel.width;
            float progressWidth = dataPageOnDemandCommon.progressLabel.width;
            float center = (labelWidth + progressWidth) * 0.5f;
            // Sets x to (labelWidth - progressWidth) / 2; for example, widths of 200 and 100 give
            // x = 50.
            dataPageOnDemandCommon.labelTransform.localPosition = dataPageOnDemandCommon.labelTransform.localPosition.SetX(center - progressWidth);
        }

        /** フェーズ */
        private enum Phase
        {
            Idle,
            CheckCache,
            Download,
            NetworkError,
            Wait,
            Complete,
            Transit
        }
    }
}

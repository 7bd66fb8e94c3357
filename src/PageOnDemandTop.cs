/*
 * Starts the on-demand download. Start sets the Start phase, and on the first Update the page asks
 * the manager to download the bundle data from OnDemandManager with its post callback. It then
 * moves to Download, so the request is made only once.
 */
using UnityEngine;
using AssetBundleResource;
using UserCaching;

public partial class OnDemandPageManager
{
    private class PageOnDemandTop : PageBase
    {
        private Phase phase = Phase.Idle;

        public PageOnDemandTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public override void Start()
        {
            base.Start();

            // Going from Idle to Start runs no action; the request is sent from Update instead.
            ChangePhase(Phase.Start);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            UpdatePhase();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // The download page also accepts OnDemand_Top, so both pages respond to this mode.
            return TransitMode.OnDemand_Top == transitMode;
        }



        /** フェーズの変更 */
        private void ChangePhase(Phase phase)
        {
            if (this.phase == phase)
                return;
            this.phase = phase;

            switch (phase)
            {
                case Phase.Idle: break;

                case Phase.Start: break;

                case Phase.Download: break;

                case Phase.Complete: break;
            }
        }

        /* フェーズの更新 */
        private void UpdatePhase()
        {
            switch (phase)
            {
                case Phase.Idle: break;

                case Phase.Start:
                    // The request is sent through the manager, which forwards it to the download
                    // page if that page exists.
                    odpm.DownloadAssetBundle(OnDemandManager.GetAssetBundleDatas(), OnDemandManager.GetPostCallback());
                    // Leaving Start right away keeps the download from being requested again on
                    // later frames.
                    ChangePhase(Phase.Download);
                    break;

                case Phase.Download: break;

                case Phase.Complete: break;
            }
        }

        /** フェーズ */
        private enum Phase
        {
            Idle,
            Start,
            Download,
            Complete
        }
    }
}

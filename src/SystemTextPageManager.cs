/*
 * Drives the system-text overlay through four pages: header, footer, top and none. Each page's
 * isOnTransitMode lists the system-text modes in which it is on. SystemText_Top turns on the
 * header, footer and top pages together, while SystemText_None turns on only the none page. Awake
 * creates the label contents under the header root, and Start waits for scene setup before
 * registering the pages. OpenHeader, IsCloseHeader, OpenFooter and CloseFooter pick the next mode
 * from the current one and from the label data for the target mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SystemTextDef;

public class SystemTextPageManager : ManagerPageBase {
    public GameObject labelContentsPrefab;
    /// <summary>
    /// Created in Awake from labelContentsPrefab under rootPageHeader, with fresh label data.
    /// </summary>
    public SceneLabelContents labelContents;

    public Transform rootPageTop;
    public Transform rootPageHeader;
    public Transform rootPageFooter;
    public Transform rootPageNone;

    public PageTop pageTop;
    public PageHeader pageHeader;
    public PageFooter pageFooter;
    public PageNone pageNone;

    /// <summary>
    /// Overwritten by HelpButtonState with the help transit parameters of the current label data.
    /// </summary>
    public TransitParam helpTransitParam = new TransitParam();

    private IEnumerator Start()
    {
        // Pages are registered and isReady is set only after the scene manager reports it is
        // initialized.
        while (!SceneManager.isInitialize)
        {
            yield return null;
        }

        this.pages.AddPage(this.pageTop = new PageTop(this, rootPageTop));
        this.pages.AddPage(this.pageHeader = new PageHeader(this, rootPageHeader));
        this.pages.AddPage(this.pageFooter = new PageFooter(this, rootPageFooter));
        this.pages.AddPage(this.pageNone = new PageNone(this, rootPageNone));

        // Starts in SystemText_None, where only the none page is on.
        this.TransitPage(TransitMode.SystemText_None);
        this.isReady = true;
        yield break;
    }

    public override void Awake()
    {
        base.Awake();

        // Runs before Start's wait, so labelContents exists even while page registration is still
        // pending.
        labelContents = ResourceManager.CreateObject<SceneLabelContents>(labelContentsPrefab, rootPageHeader);
        labelContents.labelContentsData = new SceneLabelContentsData();
    }

    protected override void Update()
    {
        base.Update();
    }

    public SceneLabelContentsAsset GetLabelContentsData(TransitMode _mode)
    {
        return labelContents.GetLabelContentsData(_mode);
    }

    /// <summary>
    ///  ヘッダー表示
    /// </summary>
    public void OpenHeader()
    {
        if (SystemTextManager.isInstance && stm != null)
        {
            // Label data is looked up for the mode being transitioned to, cast from
            // transitParam.to.
            SceneLabelContentsAsset data = labelContents.GetLabelContentsData((TransitMode)ed.transitParam.to);

            if (data != null){
                // Label text is reset only when the data asks for a change and this manager is in
                // Transit_NONE.
                if(data.isChange && transitMode == TransitMode.Transit_NONE){
                    labelContents.ResetLabelText();
                }

                // ヘルプボタン表示処理
                bool drawHelpButton = true;
                // Only the Non state hides the button; Help and Description both keep it shown.
                // HelpButtonState also stores the help parameters as it runs.
                switch(this.HelpButtonState())
                {
                    case TransitModeParamData.HelpType.Non:
                        drawHelpButton = false;
                        break;
                    case TransitModeParamData.HelpType.Help:
                        break;
                    case TransitModeParamData.HelpType.Description:
                        break;
                }

                // ヘルプボタンON/OFF
                labelContents.helpButton.SetActive(drawHelpButton);
                labelContents.helpTextureString.enabled = drawHelpButton;

                // A disabled header takes priority: the mode goes to Transit_NONE and the method
                // returns. Otherwise a text change moves it to SystemText_Header. If neither
                // applies, the mode is left as it is.
                if (labelContents.IsDisableHeader(data))
                {
                    this.TransitPage(TransitMode.Transit_NONE);

                    return;
                }else if (labelContents.IsChangeHeaderText(data))
                {
                    this.TransitPage(TransitMode.SystemText_Header);
                }
            }
        }
    }

    public TransitModeParamData.HelpType HelpButtonState()
    {
        // With no label data this returns Non and leaves helpTransitParam and the help page
        // selection unchanged.
        SceneLabelContentsAsset data = labelContents.GetLabelContentsData((TransitMode)ed.transitParam.to);

        if (data != null) {
            helpTransitParam = data.transitParamHelp.transitParam;
            ed.SetSelectHelpPage(data.transitParamHelp);

            return data.transitParamHelp.helpButton_state;
        }
        return TransitModeParamData.HelpType.Non;
    }

    /// <summary>
    /// Returns true only when label data exists and its header text changes, after moving to
    /// Transit_NONE. With no data it also moves to Transit_NONE but returns false. With unchanged
    /// text it does nothing and returns false.
    /// </summary>
    public bool IsCloseHeader(TransitMode _transitMode)
    {
        if (SystemTextManager.isInstance && stm != null)
        {
            SceneLabelContentsAsset data = labelContents.GetLabelContentsData(_transitMode);
            
            if (data != null)
            {
                if (labelContents.IsChangeHeaderText(data))
                {
                    this.TransitPage(TransitMode.Transit_NONE);

                    return true;
                }
            }else
            {
                this.TransitPage(TransitMode.Transit_NONE);
                return false;
            }
        }

        return false;

    }

    public void OpenFooter()
    {
        // From None this opens Footer, and from Header it opens Top, which has both header and
        // footer on. Top and Footer stay as they are. Modes outside the four cases, such as
        // Transit_NONE, are left unchanged.
        switch(this.transitMode)
        {
            case TransitMode.SystemText_Top:
                this.TransitPage(TransitMode.SystemText_Top);
                break;
            case TransitMode.SystemText_None:
                this.TransitPage(TransitMode.SystemText_Footer);
                break;
            case TransitMode.SystemText_Footer:
                this.TransitPage(TransitMode.SystemText_Footer);
                break;
            case TransitMode.SystemText_Header:
                this.TransitPage(TransitMode.SystemText_Top);
                break;
        }
    }

    public void CloseFooter()
    {
        // Reverses OpenFooter: Top falls back to Header and Footer falls back to None, while
        // Header and None stay as they are.
        switch(this.transitMode)
        {
            case TransitMode.SystemText_Top:
                this.TransitPage(TransitMode.SystemText_Header);
                break;
            case TransitMode.SystemText_None:
                this.TransitPage(TransitMode.SystemText_None);
                break;
            case TransitMode.SystemText_Footer:
                this.TransitPage(TransitMode.SystemText_None);
                break;
            case TransitMode.SystemText_Header:
                this.TransitPage(TransitMode.SystemText_Header);
                break;
        }
    }

    public void OpenAll()
    {
        // pageTop is null until Start has registered the pages, so an earlier call does nothing.
        if (pageTop != null)
        {
            pageTop.Open();
        }
    }

    public void CloseAll()
    {
        if (pageTop != null)
        {
            pageTop.Close();
        }
    }
    #region PageBasePartClass

    // ===============================================
    public class PageFooter : PageBase
    {
        public PageFooter(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public override void Start()
        {

        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // On in Top and Footer modes.
            return transitMode == TransitMode.SystemText_Top || TransitMode.SystemText_Footer == transitMode;
        }

        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }

    // ===============================================
    public class PageHeader : PageBase
    {
        public PageHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public override void Start()
        {
            // Sets the scene label for the mode being transitioned to each time this page starts.
            stpm.systemTextPageManager.labelContents.SetSceneLabel((TransitMode)this.mpb.ed.transitParam.to);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // On in Top and Header modes.
            return transitMode == TransitMode.SystemText_Top || TransitMode.SystemText_Header == transitMode;
        }

        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }

    // ==============================================
    public class PageNone : PageBase
    {
        public PageNone(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public override void Start()
        {

        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // On only in SystemText_None, the mode Start sets first.
            return TransitMode.SystemText_None == transitMode;
        }

        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }

    // ===============================================
    public class PageTop : PageBase
    {
        public PageTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        public override void Start()
        {

        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // On in every system-text mode except None.
            return transitMode == TransitMode.SystemText_Top || transitMode == TransitMode.SystemText_Header || TransitMode.SystemText_Footer == transitMode;
        }

        public void Open()
        {
            // OpenAll and CloseAll use Open and Close to switch between the full overlay and the
            // empty state.
            this.mpb.TransitPage(TransitMode.SystemText_Top);
        }

        public void Close()
        {
            this.mpb.TransitPage(TransitMode.SystemText_None);
        }

        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }

    #endregion
}

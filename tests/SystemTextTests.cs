/*
 * Checks how the system text page manager opens and closes its header, footer and help button as
 * the transit target in ExternalData changes. The constructor builds a label prefab with five
 * label entries and a manager prefab with four page roots. It registers the manager prefab,
 * creates the manager, and runs three frames before any test starts. Each test then sets
 * ed.transitParam.to and calls the page manager; the OpenHeader helper calls IsCloseHeader and
 * then OpenHeader for a target.
 */
using System;
using UnityEngine;
using SystemTextDef;
using Xunit;

public class SystemTextTests
{
	SystemTextManager stm;
	SystemTextPageManager stpm;
	SceneLabelContents contents;
	ExternalData ed;

	public SystemTextTests()
	{
		// The reset runs first because xUnit builds a new instance of this class for every test,
		// so each test starts from a freshly reset scene.
		UnityEngine.StandIn.Reset();
		GameObject labelPrefab = StandIn.Prefab("Label", typeof(SceneLabelContents));
		SceneLabelContents prefabContents = labelPrefab.GetComponent<SceneLabelContents>();
		prefabContents.label = Child(labelPrefab, "Text", typeof(UILabel)).GetComponent<UILabel>();
		prefabContents.helpButton = Child(labelPrefab, "Help", typeof(TextureString));
		prefabContents.helpTextureString = prefabContents.helpButton.GetComponent<TextureString>();
		// Five entries. OnDemand_Top and OnDemand_Common share the text "Download", which the
		// reopen test relies on. Debug_StoryDemoStorySelect has isChange false. SystemText_Top has
		// empty text. SystemText_Footer has no entry at all.
		prefabContents.labelContentsAssets.Add(Label(TransitMode.OnDemand_Top, "Download", true, TransitModeParamData.HelpType.Help));
		prefabContents.labelContentsAssets.Add(Label(TransitMode.OnDemand_Common, "Download", true, TransitModeParamData.HelpType.Description));
		prefabContents.labelContentsAssets.Add(Label(TransitMode.Debug_StoryDemoMissionSelect, "Missions", true, TransitModeParamData.HelpType.Non));
		prefabContents.labelContentsAssets.Add(Label(TransitMode.Debug_StoryDemoStorySelect, "Stories", false, TransitModeParamData.HelpType.Help));
		prefabContents.labelContentsAssets.Add(Label(TransitMode.SystemText_Top, "", true, TransitModeParamData.HelpType.Help));

		GameObject prefab = StandIn.Prefab("SystemTextManager", typeof(SystemTextManager));
		SystemTextPageManager page = Child(prefab, "Pages", typeof(SystemTextPageManager)).GetComponent<SystemTextPageManager>();
		prefab.GetComponent<SystemTextManager>().stpm = page;
		page.labelContentsPrefab = labelPrefab;
		page.rootPageTop = Child(page.gameObject, "Top").transform;
		page.rootPageHeader = Child(page.gameObject, "Header").transform;
		page.rootPageFooter = Child(page.gameObject, "Footer").transform;
		page.rootPageNone = Child(page.gameObject, "None").transform;
		// All four page roots start inactive, so any root found active later was switched on by
		// the manager.
		foreach (Transform root in page.transform) root.gameObject.SetActive(false);
		// The prefab is registered under this path before SystemTextManager.Create is called
		// below.
		Resources.Register("Prefabs/Manager/SystemTextManager", prefab);

		new GameObject("SceneManager", typeof(SceneManager));
		ed = SingleObject<ExternalData>.instance;
		stm = SystemTextManager.Create();
		stpm = stm.stpm;
		// contents is the label object held by the page manager, not the prefab set up above; the
		// first test checks that its parent is rootPageHeader.
		contents = stpm.labelContents;
		// Three frames pass before any assertion; the first test checks that isReady holds
		// afterwards.
		StandIn.Frames(3);
	}

	/// <summary>
	/// The help transit target is the mode's value plus 100, so a mode with value 7 gets 107; this
	/// lets the help test tell it apart from the mode itself.
	/// </summary>
	static SceneLabelContentsAsset Label(TransitMode mode, string text, bool isChange, TransitModeParamData.HelpType help)
	{
		SceneLabelContentsAsset data = new SceneLabelContentsAsset();
		data.transitMode = mode;
		data.labelText = text;
		data.isChange = isChange;
		data.transitParamHelp.helpButton_state = help;
		data.transitParamHelp.transitParam.to = (int)mode + 100;
		return data;
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the child's local transform under the parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = StandIn.Prefab(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Sets the target in ExternalData before both calls; the result of IsCloseHeader is ignored
	/// here.
	/// </summary>
	void OpenHeader(TransitMode to)
	{
		ed.transitParam.to = (int)to;
		stpm.IsCloseHeader(to);
		stpm.OpenHeader();
	}

	[Fact]
	public void CreatedManagerOpensTheHeaderWithTheLabelOfTheTransitTarget()
	{
		Assert.True(stpm.isReady);
		Assert.Equal("SystemTextManager", stm.gameObject.name);
		Assert.Equal((int)CommonManager.eLayer.SystemText, stpm.gameObject.layer);
		Assert.True(stpm.rootPageNone.gameObject.activeSelf);
		Assert.Same(contents.transform.parent, stpm.rootPageHeader);

		// Opening for OnDemand_Top switches the mode to SystemText_Header, makes the header and
		// top roots active, and turns off the none root.
		OpenHeader(TransitMode.OnDemand_Top);

		Assert.Equal(TransitMode.SystemText_Header, stpm.transitMode);
		Assert.True(stpm.rootPageHeader.gameObject.activeSelf);
		Assert.True(stpm.rootPageTop.gameObject.activeSelf);
		Assert.False(stpm.rootPageNone.gameObject.activeSelf);
		Assert.Equal("Download", contents.label.text);
	}

	[Fact]
	public void HeaderReopensOnlyWhenTheTextChanges()
	{
		OpenHeader(TransitMode.OnDemand_Top);
		contents.label.text = "kept";

		// Same text: the header is neither closed nor set again.
		ed.transitParam.to = (int)TransitMode.OnDemand_Common;
		Assert.False(stpm.IsCloseHeader(TransitMode.OnDemand_Common));
		stpm.OpenHeader();
		Assert.Equal("kept", contents.label.text);

		// A target whose entry has different text, "Missions", is applied, so the mode returns to
		// SystemText_Header.
		OpenHeader(TransitMode.Debug_StoryDemoMissionSelect);
		Assert.Equal(TransitMode.SystemText_Header, stpm.transitMode);
		Assert.Equal("Missions", contents.label.text);
	}

	[Fact]
	public void HeaderClosesWithoutLabelDataAndStaysClosedForALabelThatKeepsItsText()
	{
		OpenHeader(TransitMode.OnDemand_Top);

		// No label data for the target: OpenHeader leaves the header, IsCloseHeader closes it.
		ed.transitParam.to = (int)TransitMode.SystemText_Footer;
		stpm.OpenHeader();
		Assert.Equal(TransitMode.SystemText_Header, stpm.transitMode);
		Assert.False(stpm.IsCloseHeader(TransitMode.SystemText_Footer));
		Assert.Equal(TransitMode.Transit_NONE, stpm.transitMode);
		Assert.False(stpm.rootPageHeader.gameObject.activeSelf);

		// Debug_StoryDemoStorySelect has isChange false, so the header closed just above stays
		// closed and the mode stays Transit_NONE.
		OpenHeader(TransitMode.Debug_StoryDemoStorySelect);
		Assert.Equal(TransitMode.Transit_NONE, stpm.transitMode);
	}

	[Fact]
	public void LabelWithoutTextDisablesTheHeader()
	{
		OpenHeader(TransitMode.OnDemand_Top);
		// SystemText_Top has an entry with empty text, and that entry turns off both the header
		// and the top root.
		ed.transitParam.to = (int)TransitMode.SystemText_Top;
		stpm.OpenHeader();

		Assert.Equal(TransitMode.Transit_NONE, stpm.transitMode);
		Assert.False(stpm.rootPageHeader.gameObject.activeSelf);
		Assert.False(stpm.rootPageTop.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(TransitMode.SystemText_Top, TransitMode.SystemText_Top, TransitMode.SystemText_Header)]
	[InlineData(TransitMode.SystemText_None, TransitMode.SystemText_Footer, TransitMode.SystemText_None)]
	[InlineData(TransitMode.SystemText_Footer, TransitMode.SystemText_Footer, TransitMode.SystemText_None)]
	[InlineData(TransitMode.SystemText_Header, TransitMode.SystemText_Top, TransitMode.SystemText_Header)]
	[InlineData(TransitMode.Transit_NONE, TransitMode.Transit_NONE, TransitMode.Transit_NONE)]
	public void FooterOpensAndClosesByTheCurrentMode(TransitMode from, TransitMode opened, TransitMode closed)
	{
		// Each row resets to the same starting mode before opening and again before closing, so
		// both results are judged from one mode. For example, from SystemText_None opening gives
		// SystemText_Footer and closing gives SystemText_None. The footer root is active only when
		// the opened mode is SystemText_Top or SystemText_Footer.
		stpm.TransitPage(from);
		stpm.OpenFooter();
		Assert.Equal(opened, stpm.transitMode);
		Assert.Equal(opened == TransitMode.SystemText_Top || opened == TransitMode.SystemText_Footer, stpm.rootPageFooter.gameObject.activeSelf);

		stpm.TransitPage(from);
		stpm.CloseFooter();
		Assert.Equal(closed, stpm.transitMode);
	}

	[Fact]
	public void OpenAllShowsHeaderAndFooterAndSetDisableHidesEverything()
	{
		ed.transitParam.to = (int)TransitMode.Debug_StoryDemoMissionSelect;
		stpm.OpenAll();
		Assert.Equal("Missions", contents.label.text);
		Assert.True(stpm.rootPageFooter.gameObject.activeSelf);

		// After SetDisable on the manager, every child root of the page manager must be inactive.
		stm.SetDisable();
		foreach (Transform root in stpm.transform) Assert.False(root.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(TransitMode.OnDemand_Top, TransitModeParamData.HelpType.Help, true)]
	[InlineData(TransitMode.Debug_StoryDemoMissionSelect, TransitModeParamData.HelpType.Non, false)]
	public void HelpButtonFollowsTheHelpTypeAndSelectsTheHelpPage(TransitMode to, TransitModeParamData.HelpType help, bool shown)
	{
		// The help target matches the mode plus 100 set by Label, and the help page selected in
		// ExternalData carries that entry's help type.
		OpenHeader(to);

		Assert.Equal(shown, contents.helpButton.activeSelf);
		Assert.Equal(shown, contents.helpTextureString.enabled);
		Assert.Equal(help, ed.selectHelpPage.helpButton_state);
		Assert.Equal((int)to + 100, stpm.helpTransitParam.to);
	}

	[Fact]
	public void HelpButtonStateIsNonWithoutLabelData()
	{
		// SystemText_Footer has no label entry, so HelpButtonState returns Non and no help page is
		// selected.
		ed.transitParam.to = (int)TransitMode.SystemText_Footer;
		Assert.Equal(TransitModeParamData.HelpType.Non, stpm.HelpButtonState());
		Assert.Null(ed.selectHelpPage);
	}
}

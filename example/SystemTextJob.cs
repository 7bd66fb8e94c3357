/*
 * Drives the system text header and footer. It builds the SystemTextManager prefab with a
 * SystemTextPageManager and four page roots, all inactive, plus a SceneLabelContents prefab with
 * three label entries, and registers it in Resources before SystemTextManager.Create runs. After
 * waiting for isReady, it opens the header for four transit targets, OnDemand_Top twice, and moves
 * through CloseAll, OpenFooter, OpenAll, CloseFooter and SetDisable. Print reports after each step
 * which roots are active, the header label and the help button state.
 */
using System;
using UnityEngine;
using SystemTextDef;

/// <summary>
/// The system text header and footer: builds the SystemTextManager prefab and the scene's
/// SceneManager, creates the manager, then opens the header for a few transit targets and moves
/// the footer through its modes.
/// </summary>
public static class SystemTextJob
{
	/// <summary>
	/// Set from the created manager once Create returns, and read by Print.
	/// </summary>
	static SystemTextPageManager stpm;

	public static void Run(string[] args)
	{
		GameObject labelPrefab = StandIn.Prefab("SceneLabelContents", typeof(SceneLabelContents));
		SceneLabelContents contents = labelPrefab.GetComponent<SceneLabelContents>();
		// The label and help button are children of the label prefab, and helpTextureString is
		// taken from the help button itself.
		contents.label = Child(labelPrefab, "Label", typeof(UILabel)).GetComponent<UILabel>();
		contents.helpButton = Child(labelPrefab, "HelpButton", typeof(TextureString));
		contents.helpTextureString = contents.helpButton.GetComponent<TextureString>();
		// Three entries, one each with help type Help, Non and Description; the OnDemand_Common
		// entry has empty label text.
		contents.labelContentsAssets.Add(Label(TransitMode.OnDemand_Top, "Download", TransitModeParamData.HelpType.Help));
		contents.labelContentsAssets.Add(Label(TransitMode.Debug_StoryDemoMissionSelect, "Mission Select", TransitModeParamData.HelpType.Non));
		contents.labelContentsAssets.Add(Label(TransitMode.OnDemand_Common, "", TransitModeParamData.HelpType.Description));

		GameObject prefab = StandIn.Prefab("SystemTextManager", typeof(SystemTextManager));
		SystemTextPageManager page = Child(prefab, "SystemTextPageManager", typeof(SystemTextPageManager)).GetComponent<SystemTextPageManager>();
		// The manager's stpm points at the child page manager, so stm.stpm after Create is that
		// page manager.
		prefab.GetComponent<SystemTextManager>().stpm = page;
		page.labelContentsPrefab = labelPrefab;
		page.rootPageTop = Child(page.gameObject, "Top").transform;
		page.rootPageHeader = Child(page.gameObject, "Header").transform;
		page.rootPageFooter = Child(page.gameObject, "Footer").transform;
		page.rootPageNone = Child(page.gameObject, "None").transform;
		// Every page root starts inactive, so any root Print shows as on was switched on by the
		// manager.
		foreach (Transform root in page.transform) root.gameObject.SetActive(false);
		// Registered under this path before Create runs.
		Resources.Register("Prefabs/Manager/SystemTextManager", prefab);

		// A SceneManager object exists before the manager is created.
		new GameObject("SceneManager", typeof(SceneManager));
		SystemTextManager stm = SystemTextManager.Create();
		stpm = stm.stpm;
		while (!stpm.isReady) StandIn.Frame();
		Print("created (layer " + stm.gameObject.layer + ")");

		ExternalData ed = SingleObject<ExternalData>.instance;
		// OnDemand_Top comes again last, after the other targets, to show the header going back to
		// it.
		foreach (TransitMode to in new[] { TransitMode.OnDemand_Top, TransitMode.Debug_StoryDemoMissionSelect, TransitMode.OnDemand_Common, TransitMode.OnDemand_Top })
		{
			// transitParam.to is set before IsCloseHeader and OpenHeader, so both run with the new
			// target.
			ed.transitParam.to = (int)to;
			stpm.IsCloseHeader(to);
			stpm.OpenHeader();
			// One frame passes before Print, so whatever the header changes in that frame is
			// shown.
			StandIn.Frame();
			Print("header for " + to);
		}

		stpm.CloseAll();
		Print("CloseAll");
		stpm.OpenFooter();
		Print("OpenFooter");
		stpm.OpenAll();
		Print("OpenAll");
		stpm.CloseFooter();
		Print("CloseFooter");
		stm.SetDisable();
		Print("SetDisable");
	}

	/// <summary>
	/// Builds one label entry for a transit mode with isChange set and the given help type.
	/// </summary>
	static SceneLabelContentsAsset Label(TransitMode mode, string text, TransitModeParamData.HelpType help)
	{
		SceneLabelContentsAsset data = new SceneLabelContentsAsset();
		data.transitMode = mode;
		data.labelText = text;
		data.isChange = true;
		data.transitParamHelp.helpButton_state = help;
		return data;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		// The child is made from the given components and parented with worldPositionStays false.
		GameObject go = StandIn.Prefab(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static void Print(string what)
	{
		SceneLabelContents contents = stpm.labelContents;
		// The header label text is printed only while the header root is active, and the help page
		// state is "-" when selectHelpPage is null.
		Console.WriteLine("{0}: mode {1}, top {2}, header {3}, footer {4}, help button {5} ({6})",
			what, stpm.transitMode, On(stpm.rootPageTop),
			stpm.rootPageHeader.gameObject.activeSelf ? "\"" + contents.label.text + "\"" : "off",
			On(stpm.rootPageFooter), contents.helpButton.activeSelf ? "on" : "off",
			SingleObject<ExternalData>.instance.selectHelpPage != null ? SingleObject<ExternalData>.instance.selectHelpPage.helpButton_state.ToString() : "-");
	}

	static string On(Transform root)
	{
		return root.gameObject.activeSelf ? "on" : "off";
	}
}

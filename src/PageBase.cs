/*
 * Base for a page that PageList switches by transit mode, with subclasses saying which modes turn
 * them on. Change sets isOn first; turning on shows the root before Start runs, and turning off
 * runs End before the root is hidden.
 */
using UnityEngine;

/// <summary>
/// ページの基底: ManagerPageBase が遷移モードで ON/OFF し、ON の間は毎フレーム Update する
/// </summary>
public abstract class PageBase
{
	protected ManagerPageBase mpb;
	protected Transform root;

	public bool isOn { get; private set; }

	protected CommonManager cm { get { return mpb.cm; } }
	/// <summary>
	/// These casts give null when the scene is not that manager type.
	/// </summary>
	protected SystemTextPageManager stpm { get { return mpb as SystemTextPageManager; } }
	protected OnDemandPageManager odpm { get { return mpb as OnDemandPageManager; } }

	public PageBase(ManagerPageBase mpb, Transform root)
	{
		this.mpb = mpb;
		this.root = root;
	}

	/// <summary>ON になった時</summary>
	public virtual void Start() { }

	/// <summary>OFF になった時</summary>
	public virtual void End() { }

	/// <summary>ON の間、毎フレーム</summary>
	public virtual void Update() { }

	public abstract bool isOnTransitMode(TransitMode transitMode);

	/// <summary>
	/// ルートの表示を切り替える
	/// </summary>
	protected virtual void OnChange(bool isOn)
	{
		if (root != null) root.gameObject.SetActive(isOn);
	}

	public void Change(bool isOn)
	{
		this.isOn = isOn;
		if (isOn)
		{
			OnChange(true);
			Start();
		}
		else
		{
			End();
			OnChange(false);
		}
	}
}

/*
 * Base for a scene with pages. Awake makes the page list, each frame updates the pages that are
 * on, and TransitPage records the mode and switches pages by it. SetParam registers the scene with
 * SceneManager, so its TransitTo reaches this object.
 */
using UnityEngine;

/// <summary>
/// ページを持つシーンの基底: 遷移モードでページを切り替え、ON のページを毎フレーム更新する
/// </summary>
public class ManagerPageBase : MonoBehaviour
{
	public PageList pages;
	public bool isReady;

	public TransitMode transitMode { get; private set; }

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	public SystemTextManager stm { get { return SystemTextManager.instance; } }
	public SystemTextPageManager systemTextPageManager { get { return stm.stpm; } }

	public virtual void Awake()
	{
		// 複製 (Instantiate) と一覧を共有しないようにここで作る
		pages = new PageList();
	}

	protected virtual void Update()
	{
		pages.Update();
	}

	public void TransitPage(TransitMode mode)
	{
		transitMode = mode;
		pages.Transit(mode);
	}

	/// <summary>
	/// シーンとして SceneManager に登録する
	/// </summary>
	public void SetParam(SceneList scene)
	{
		SceneManager.instance.AddSceneCache(scene, this);
	}

	/// <summary>
	/// 遷移パラメータの遷移先がこのシーンのページなら、そこから始める
	/// </summary>
	public TransitMode CheckStartTransitMode(TransitMode mode, TransitParam param)
	{
		// Example: if param.to holds a mode that some page of this scene takes, the scene starts
		// there; otherwise the given mode is used.
		return pages.IsOnTransitMode((TransitMode)param.to) ? (TransitMode)param.to : mode;
	}
}

/*
 * One row of the list. Each frame it asks its list (manager) for the first visible row, then shows
 * or hides its children by whether listNo is in view, while the row object itself stays active.
 */
using UnityEngine;

/// <summary>
/// 無限スクロールリストの行の基底
/// </summary>
public class InfiniteScrollItemBase : MonoBehaviour
{
	/// <summary>
	/// リストの中の行番号
	/// </summary>
	public int listNo;
	/// <summary>
	/// 行を並べるテーブル
	/// </summary>
	public Transform mParentTrans;
	/// <summary>
	/// 行を作ったリスト
	/// </summary>
	public GameObject manager;

	protected ExternalData ed;
	protected SceneManager sm;

	public virtual void Awake()
	{
		ed = SingleObject<ExternalData>.instance;
		sm = SceneManager.instance;
	}

	public virtual void Update()
	{
		UpdateTableItem();
	}

	/// <summary>
	/// 表示範囲 (一つ上の行から表示行数の先まで) の外にある行は中身を隠す
	/// </summary>
	public void UpdateTableItem()
	{
		int pos = manager.GetComponent<InfiniteScrollBase>().GetIdPos();
		// Example: with first visible row 5 and viewCount 4, rows 4 to 9 show their content.
		bool isView = listNo >= pos - 1 && listNo <= pos + mParentTrans.GetComponent<InfiniteScrollTable>().viewCount;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(isView);
		}
	}
}

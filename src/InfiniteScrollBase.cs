/*
 * Base for a scroll list that builds its rows as needed. It sets the table height from a row
 * count, turns the scroll position into the first visible row, and clamps scrolling each frame.
 * ResetListItems destroys the rows and resets the counters that subclasses use in UpdateList.
 */
using UnityEngine;

/// <summary>
/// 表示範囲の行だけを作り、スクロールに合わせて残りの行を作るリストの基底
/// </summary>
public abstract class InfiniteScrollBase : MonoBehaviour
{
	public GameObject listItemPrefab;
	public InfiniteScrollTable table;
	public ManagerPageBase mpb;
	public float cellHeight;
	public float cellPadiding;

	protected int max;
	protected int beforeIdPos = -1;
	/// <summary>
	/// 行の高さの合計に足す余白
	/// </summary>
	protected int offsetHeight;

	protected ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>
	/// 行を全て消す (isResetPosition なら先頭までスクロールを戻す)
	/// </summary>
	public void ResetListItems(bool isResetPosition = false)
	{
		foreach (InfiniteScrollItemBase item in table.GetComponentsInChildren<InfiniteScrollItemBase>(true))
		{
			DestroyImmediate(item.gameObject);
		}
		max = 0;
		beforeIdPos = -1;
		if (isResetPosition)
		{
			table.scrollPosition = 0;
		}
	}

	public void SetItemSizeParameter(int count)
	{
		// Example: 10 rows, cellHeight 40, padding 8 and offsetHeight 20 give 10 * 48 + 20 = 500;
		// the cast drops any fraction before the offset is added.
		table.totalHeight = (int)(count * (cellHeight + cellPadiding)) + offsetHeight;
	}

	/// <summary>
	/// スクロール位置にある先頭の行番号
	/// </summary>
	public int GetIdPos()
	{
		return (int)(table.scrollPosition / (cellHeight + cellPadiding));
	}

	/// <summary>
	/// スクロールを行の範囲の中に留める
	/// </summary>
	public virtual void Update()
	{
		// The largest position is the total height minus one view of rows, and never below 0, so a
		// list shorter than the view cannot scroll.
		int maxPosition = Mathf.Max(0, table.totalHeight - (int)(table.viewCount * (cellHeight + cellPadiding)));
		table.scrollPosition = Mathf.Clamp(table.scrollPosition, 0, maxPosition);
	}

	/// <summary>
	/// スクロール位置の周りでまだない行を作る
	/// </summary>
	public abstract void UpdateList();
}

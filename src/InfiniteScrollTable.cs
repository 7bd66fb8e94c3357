using UnityEngine;

/// <summary>
/// 無限スクロールリストの行を並べるテーブル (行の親)
/// </summary>
public class InfiniteScrollTable : MonoBehaviour
{
	/// <summary>
	/// 一度に表示できる行数
	/// </summary>
	public int viewCount;
	/// <summary>
	/// 全ての行を並べた高さ
	/// </summary>
	public int totalHeight;
	/// <summary>
	/// 先頭からスクロールした量
	/// </summary>
	public float scrollPosition;
}

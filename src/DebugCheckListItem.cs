/*
 * Keeps the start and end check flags of one debug row in step with its checkbox sprites, and
 * reports each toggle to the callback set by SetUpdateCallback.
 */
using System;
using UnityEngine;

/// <summary>
/// チェックボックスを二つ (開始と終了) 持つデバッグリストの項目
/// </summary>
public class DebugCheckListItem : MonoBehaviour
{
	public int menuId;
	public UILabel label;
	/// <summary>
	/// チェックボックスの表示 (開始, 終了)
	/// </summary>
	public UISprite[] checkBoxes = new UISprite[2];

	private bool[] checkFlags = new bool[2];
	private Action<int, int> updateCallback;

	public void DebugListSetData(int _menuId, string _title)
	{
		menuId = _menuId;
		label.text = _title;
	}

	/// <summary>
	/// チェックが変わったときに (menuId, 変わったフラグ 0:開始 1:終了 2:両方) で呼ばれる
	/// </summary>
	public void SetUpdateCallback(Action<int, int> callback)
	{
		updateCallback = callback;
	}

	public void SetCheckFlagAt(int index, bool flag)
	{
		checkFlags[index] = flag;
		checkBoxes[index].spriteName = flag ? InfiniteScrollDebugMissionCheckListItem.CHECKBOX_ICON_ON : InfiniteScrollDebugMissionCheckListItem.CHECKBOX_ICON_OFF;
	}

	public bool GetCheckFlagAt(int index)
	{
		return checkFlags[index];
	}

	public bool[] GetCheckFlags()
	{
		// Returns the internal array itself, so a caller can change flags without the sprites
		// being updated.
		return checkFlags;
	}

	/// <summary>
	/// チェックボックス一つのクリック
	/// </summary>
	public void OnClickCheckBox(int index)
	{
		SetCheckFlagAt(index, !checkFlags[index]);
		// Needs SetUpdateCallback first: with no callback set, this throws after the flag has
		// already flipped.
		updateCallback(menuId, index);
	}

	/// <summary>
	/// 全てのチェックを切り替える
	/// </summary>
	public void SwitchAll()
	{
		for (int i = 0; i < checkFlags.Length; i++)
		{
			SetCheckFlagAt(i, !checkFlags[i]);
		}
		updateCallback(menuId, 2);
	}
}

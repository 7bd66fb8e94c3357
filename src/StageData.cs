using System;
using System.Collections.Generic;

/// <summary>
/// ステージのマスターデータ
/// </summary>
[Serializable]
public class StageData
{
	public int id;
	/// <summary>
	/// 画面に出すステージ番号 (通常とハードで同じ番号を持つ)
	/// </summary>
	public int publicID;
	public GameConfig.StageCategory category;
	public string langStageNameId;
	/// <summary>
	/// ステージのミッションID
	/// </summary>
	public List<int> missionList = new List<int>();
}

using System;
using System.Collections.Generic;

/// <summary>
/// ミッションのマスターデータ
/// </summary>
[Serializable]
public class MissionInfo
{
	public int id;
	public int publicID;
	public string langMissionTitleId;
	/// <summary>
	/// バトル開始前、ボスバトル前、バトル終了後のストーリーID (0 はストーリーなし)
	/// </summary>
	public int prologueEventId;
	public int talkEventId;
	public int epilogueEventId;
	/// <summary>
	/// サブミッションの条件と、バトルのBGM
	/// </summary>
	public List<SubMissionPresetData> subMission = new List<SubMissionPresetData>();
	public string bgm;
}

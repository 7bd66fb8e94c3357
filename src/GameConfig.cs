using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class GameConfig
{
	public enum StageCategory
	{
		Story,
		StoryHard,
	}

	/// <summary>
	/// バトルの種類
	/// </summary>
	public enum BattleMode
	{
		Normal,
		PvP,
		Multi,
		Tower,
		League,
	}

	/// <summary>
	/// サブミッションの達成条件 (値は 0 から 24、中断データの subMissions の添字)
	/// </summary>
	public enum SubMissionConditionType
	{
	}

	/// <summary>
	/// ドロップカードのアイコン名 (添字がレア度 1 から 99)
	/// </summary>
	public static readonly string[] dropIconList = CreateDropIconList();

	static string[] CreateDropIconList()
	{
		string[] list = new string[100];
		for (int i = list.Length - 1; 0 <= i; --i) {
			list[i] = "icon_drop_" + i.ToString("D2");
		}
		return list;
	}
}

using System;

/// <summary>
/// ユーザー情報
/// </summary>
[Serializable]
public class UserInfo
{
	public int region_code;
	public int missionId;
}

using System;

/// <summary>
/// キャラクター
/// </summary>
[Serializable]
public class Unit
{
	public uint id;
}

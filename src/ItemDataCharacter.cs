using UnityEngine;

using System.Xml.Serialization;

/// <summary>
/// 캐릭터 강화
/// </summary>
public class ItemCharacter
{
	public int index;
	public int crystal;
	public int gold;
	/// <summary>
	/// Index by upgrade level, up to 20 levels.
	/// </summary>
	public int[] upgrade = new int[20];//최대레벨 20
}

/// <summary>
/// 무기 강화
/// </summary>
public class ItemWeapon
{
	public int index;
	public int gold;
	/// <summary>
	/// Index by upgrade level, up to 20 levels.
	/// </summary>
	public int[] upgrade = new int[20];//최대레벨 20
}

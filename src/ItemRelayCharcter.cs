using UnityEngine;


using System.Xml.Serialization;

/// <summary>
/// 캐릭터 강화
/// </summary>
public class ItemRelayCharcter
{
	/// <summary>
	/// The crystal and gold cost of a relay character.
	/// </summary>
	public int index;
	public int crystal;
	public int gold;
}
